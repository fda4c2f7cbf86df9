/*
 * Adds the `Awe()` entry points on `HtmlHelper<T>`, plain `HtmlHelper` and a Web Forms `Page`,
 * each returning a new `AwesomeHtmlHelper` on every call.
 */
using System.Runtime.CompilerServices;
using System.Web.Mvc;
using System.Web.UI;

namespace Omu.AwesomeWebForms
{
    public static class AwesomeExtensions
    {
        public static AwesomeHtmlHelper<T> Awe<T>(this HtmlHelper<T> html)
        {
            return new AwesomeHtmlHelper<T>(html);
        }

        public static AwesomeHtmlHelper<object> Awe(this HtmlHelper html)
        {
            return new AwesomeHtmlHelper<object>(html);
        }

        public static AwesomeHtmlHelper<object> Awe(this Page page)
        {
            return new AwesomeHtmlHelper<object>(page);
        }
    }
}
