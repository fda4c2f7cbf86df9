/*
 * The Html.Awe() entry point: each call wraps the view's IHtmlHelper<T> in a new
 * AwesomeHtmlHelper<T>, which the control factory methods extend.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Omu.AwesomeMvc
{
    public static class AwesomeExtensions
    {
        public static AwesomeHtmlHelper<T> Awe<T>(this IHtmlHelper<T> html)
        {
           return new AwesomeHtmlHelper<T>(html);
        }
    }
}
