/*
 * Wraps the view's IHtmlHelper<TModel> as the target for control factory extensions. The
 * parameterless constructor leaves Html null until it is assigned.
 */
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Omu.AwesomeMvc
{
    public class AwesomeHtmlHelper<TModel>
    {       
        public AwesomeHtmlHelper()
        {            
        }

        public AwesomeHtmlHelper(IHtmlHelper<TModel> html)
        {
            Html = html;
        }

        public IHtmlHelper<TModel> Html { get; set; }
    }
}
