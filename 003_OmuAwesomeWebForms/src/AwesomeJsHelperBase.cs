/*
 * Base for script helpers whose HTML output is whatever the subclass's Render returns.
 */
namespace Omu.AwesomeWebForms
{
    using System.Web;
    public abstract class AwesomeJsHelperBase : IHtmlString
    {
        public string ToHtmlString()
        {
            return this.Render();
        }

        internal abstract string Render();
    }
}
