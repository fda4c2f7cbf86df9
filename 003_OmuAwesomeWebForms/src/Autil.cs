/*
 * Internal utility that wraps MVC, serialization, culture and reflection calls for the helpers.
 * The AweInfo overloads build the context object from an AwesomeHtmlHelper, optionally with a
 * property name or with an expression whose metadata and text are resolved. GetPrefix derives a
 * per-request id prefix. The other methods forward to AinfUtil, the encoders, JavaScriptSerializer
 * and CultureInfo.
 */
namespace Omu.AwesomeWebForms
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Web;
    using System.Linq.Expressions;
    using System.Net;
    using System.Reflection;
    using System.Threading;
    using System.Web.Mvc;
    using System.Web.Script.Serialization;
    using System.Web.WebPages;

    internal static class Autil
    {
        internal static AweInfo AweInfo<T>(AwesomeHtmlHelper<T> a)
        {
            return new AweInfo { Html = a.Html };
        }

        internal static AweInfo AweInfo<T>(AwesomeHtmlHelper<T> a, string prop)
        {
            return new AweInfo { Html = a.Html, Prop = prop };
        }

        internal static AweInfo AweInfo<T, TReturn>(
            AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
        {
            // The expression's metadata is read against the helper's ViewData, and its text
            // becomes Prop; for example, o => o.Address.City gives "Address.City".
            return new AweInfo { Html = a.Html, Metadata = GetMetadata(a, expression), Prop = GetExpressionText(expression, a.Html) };
        }

        internal static string GetControlId<T>(AwesomeHtmlHelper<T> ahtml)
        {
            var controlIdKey = "__aweconid";
            // The request indexer looks the key up across query string, form, cookies and server
            // variables, and gives null when it is absent.
            return ahtml.Html.ViewContext.HttpContext.Request[controlIdKey];
        }

        internal static string UnobsValid(AweInfo ai)
        {
            return AinfUtil.UnobsValid(ai);
        }

        internal static string GetPrefix<T>(AwesomeHtmlHelper<T> ahtml)
        {
            // A control id sent with the request takes precedence over route values.
            var contextualPrefix = GetControlId(ahtml);
            if (!string.IsNullOrWhiteSpace(contextualPrefix))
            {
                return contextualPrefix;
            }

            var valueProvider = ahtml.Html.ViewContext.Controller.ValueProvider;
            // Otherwise the prefix is the controller name followed by the action name, e.g. "Home"
            // and "Index" give "HomeIndex".
            return valueProvider.GetValue("controller").RawValue.ToString() + valueProvider.GetValue("action").RawValue.ToString();
        }

        internal static string GetAbout()
        {
            var assemblyName = Assembly.GetExecutingAssembly().GetName();

            // The result is the assembly's product name, then " Version: ", then the full assembly
            // version.
            var product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute), false)).Product;

            var version = product + " Version: " +
                          assemblyName.Version;

            return version;
        }

        internal static string GetVersion(int fieldCount = 0)
        {
            var assemblyName = Assembly.GetExecutingAssembly().GetName();

            // fieldCount chooses how many version components appear: 2 gives "major.minor", and
            // the default 0 gives an empty string.
            return assemblyName.Version.ToString(fieldCount);
        }

        internal static ModelMetadata GetMetadata<T, TReturn>(
            this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
        {
            return ModelMetadata.FromLambdaExpression(expression, a.Html.ViewData);
        }

        internal static string GetExpressionText<T, TReturn>(this Expression<Func<T, TReturn>> expression, HtmlHelper html)
        {
            return ExpressionHelper.GetExpressionText(expression);
        }

        internal static string Action(this AweInfo ai, string action, string controller, string area = null)
        {
            return AinfUtil.Action(ai, action, controller, area);
        }

        internal static string Action(this UrlHelper urlh, string action, string controller, string area = null)
        {
            // The area is passed as an anonymous route value named area.
            return urlh.Action(action, controller, new { area });
        }

        internal static string Encode(string input)
        {
            // Uses the System.Net encoder; HtmlEncode below uses the System.Web one.
            return WebUtility.HtmlEncode(input);
        }

        internal static string HtmlEncode(string input)
        {
            return HttpUtility.HtmlEncode(input);
        }

        internal static string UrlEncode(string input)
        {
            return HttpUtility.UrlEncode(input);
        }

        internal static string CurrentShortDatePattern()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        internal static string CurrentDateTimeFormat(bool showSeconds)
        {
            var dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
            // Example: en-US with showSeconds false gives "M/d/yyyy h:mm tt".
            return dtfi.ShortDatePattern + " " + (showSeconds ? dtfi.LongTimePattern : dtfi.ShortTimePattern);
        }

        internal static string CurrentTimeFormat(bool showSeconds)
        {
            var dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
            return showSeconds ? dtfi.LongTimePattern : dtfi.ShortTimePattern;
        }

        internal static string DecimalSeparator()
        {
            // Returns the currency decimal separator rather than NumberDecimalSeparator; in some
            // cultures the two differ.
            return Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
        }

        internal static CultureInfo CurrentCulture()
        {
            return Thread.CurrentThread.CurrentCulture;
        }

        internal static string TimeSeparator(CultureInfo culture)
        {
            return culture.DateTimeFormat.TimeSeparator;
        }

        internal static UrlHelper GetUrlHelper(AweInfo aweInfo)
        {
            return new UrlHelper(aweInfo.Html.ViewContext.RequestContext);
        }

        internal static object GetValue(this AweInfo ai, string cname, object value)
        {
            // An explicit value wins, and only a null value falls through to the AweInfo lookup.
            return value ?? ai.GetValue(cname);
        }

        internal static bool IsValueType(this Type type)
        {
            return type.IsValueType;
        }

        internal static bool IsValidField(AweInfo ai, string name)
        {
            return AinfUtil.IsValidField(ai, name);
        }

        internal static object Deserialize(string str)
        {
            return new JavaScriptSerializer().DeserializeObject(str);
        }

        internal static T Deserialize<T>(string input)
        {
            return new JavaScriptSerializer().Deserialize<T>(input);
        }

        internal static string Serialize(object input)
        {
            return new JavaScriptSerializer().Serialize(input);
        }

        internal static IDictionary<string, object> DeserializeDict(string input)
        {
            // The cast relies on the JSON text being an object, which JavaScriptSerializer
            // deserializes as a Dictionary<string, object>.
            return (IDictionary<string, object>)Deserialize(input);
        }

        internal static PropertyInfo GetProperty(object obj, string propName)
        {
            // Matches public instance properties, ignoring case; null when none matches.
            return obj.GetType().GetProperty(propName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        internal static string GetHtmlContent(Func<object, HelperResult> template, HtmlHelper html)
        {
            // The template is invoked with a null item, so its output cannot depend on its
            // argument.
            return template(null).ToHtmlString();
        }
    }
}
