/*
 * A context record passed from the helper factories into every control: the view's IHtmlHelper, a
 * property path and, when built from an expression, its model metadata.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace Omu.AwesomeMvc
{
    public class AweInfo
    {
        public string Prop { get; set; }
        public ModelExplorer Metadata { get; set; }
        public IHtmlHelper Html { get; set; }                      
    }
}
