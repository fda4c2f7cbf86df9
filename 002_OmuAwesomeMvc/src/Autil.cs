/*
 * Internal helpers that the control builders share. They build AweInfo records that pair the
 * view's IHtmlHelper with a property path and, for expressions, model metadata. They also derive a
 * control prefix from a posted control id or the current route, build URLs through the request's
 * IUrlHelperFactory, read current-culture formats, wrap Newtonsoft.Json and do small reflection
 * lookups. The class keeps no state: each method reads only its arguments, the view context they
 * carry, or the current culture.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using System.Text.Encodings.Web;
using System.Text;
using System.Linq;
using System.Globalization;
using System.Net;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.Reflection;
using Microsoft.AspNetCore.Mvc.Razor;

namespace Omu.AwesomeMvc
{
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

        internal static AweInfo AweInfo<T, TReturn>(AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
        {
            // Metadata and Prop come from the same expression, so they describe the same member.
            // For m => m.Address.City, Prop is "Address.City".
            return new AweInfo { Html = a.Html, Metadata = GetMetadata(a, expression), Prop = GetExpressionText(expression) };
        }

        /// <summary>
        /// The control id is read from the query string on GET and from the form body otherwise;
        /// a request without form content has none.
        /// </summary>
        internal static string GetControlId<T>(AwesomeHtmlHelper<T> ahtml)
        {
            var key = "__aweconid";
            var req = ahtml.Html.ViewContext.HttpContext.Request;

            if (req.Method == "GET")
                return req.Query[key];
            return req.HasFormContentType ? (string)req.Form[key] : null;
        }

        internal static string UnobsValid(AweInfo ai)
        {
            // Renders a throwaway text box for Prop only to collect the attributes that
            // unobtrusive validation puts on it. It keeps the ones starting with "data-" and joins
            // them as key="value" pairs, each followed by a space, for example data-val="true"
            // data-val-required="msg" . The values are concatenated without further encoding.
            return (ai.Html.TextBox(ai.Prop) as TagBuilder).Attributes.Where(item => item.Key.StartsWith("data-", StringComparison.OrdinalIgnoreCase)).ToDictionary(item => item.Key,
                    item => item.Value).Aggregate(string.Empty, (c, v) => c + v.Key + "=\"" + v.Value + "\" ");
        }

        internal static string GetPrefix<T>(AwesomeHtmlHelper<T> ahtml)
        {
            var cid = GetControlId(ahtml);
            // A posted control id takes priority. Without one, the prefix is controller plus
            // action, so controller "Home" and action "Index" give "HomeIndex".
            if (!string.IsNullOrWhiteSpace(cid))
            {
                return cid;
            }

            var rd = ahtml.Html.ViewContext.RouteData.Values;
            // A missing action value concatenates as nothing, leaving just the controller name.
            return rd["controller"].ToString() + rd["action"];
        }

        internal static string GetAbout()
        {
            var assembly = typeof(Grid<>).GetTypeInfo().Assembly;
            var name = assembly.GetName();
            // Reads the product name and version from the assembly that defines Grid<>.
            return assembly.GetCustomAttribute<AssemblyProductAttribute>().Product + " Version: " + name.Version;
        }

        internal static string GetVersion(int fieldCount = 0)
        {
            return typeof(Grid<>).GetTypeInfo().Assembly.GetName().Version.ToString(fieldCount);
        }

        internal static ModelExplorer GetMetadata<T, TReturn>(AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
        {
            return new ModelExpressionProvider(a.Html.MetadataProvider).CreateModelExpression(a.Html.ViewData, expression).ModelExplorer;
        }

        internal static string GetExpressionText<T, TReturn>(Expression<Func<T, TReturn>> expression)
        {
            // Only the member path is needed here, not real metadata, so an
            // EmptyModelMetadataProvider is enough.
            return new ModelExpressionProvider(new EmptyModelMetadataProvider()).GetExpressionText(expression);
        }

        internal static string Action(this AweInfo ai, string action, string controller, string area = null)
        {
            return Action(GetUrlHelper(ai), action, controller, area);
        }

        internal static string Action(this IUrlHelper urlh, string action, string controller, string area = null)
        {
            // The area is passed as a route value named "area" inside an anonymous object.
            return urlh.Action(new UrlActionContext { Action = action, Controller = controller, Values = new { area } });
        }

        internal static string Encode(string input)
        {
            return WebUtility.HtmlEncode(input);
        }

        internal static string HtmlEncode(string input)
        {
            return Encode(input);
        }

        internal static string UrlEncode(string input)
        {
            return WebUtility.UrlEncode(input);
        }

        internal static string CurrentShortDatePattern()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        internal static string DecimalSeparator()
        {
            // Reads the currency decimal separator, which some cultures set differently from the
            // number decimal separator.
            return CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
        }

        internal static CultureInfo CurrentCulture()
        {
            return CultureInfo.CurrentCulture;
        }

        internal static string TimeSeparator(this CultureInfo culture)
        {
            // "%:" formats the single ":" custom specifier, which prints the culture's time
            // separator. DateTime.Now only supplies something to format; the time itself never
            // appears in the output.
            return DateTime.Now.ToString("%:", culture.DateTimeFormat);
        }

        internal static IUrlHelper GetUrlHelper(AweInfo aweInfo)
        {
            // The factory comes from the request's service provider, so it must be registered
            // there or the call fails.
            var factory = (IUrlHelperFactory)aweInfo.Html.ViewContext.HttpContext.RequestServices.GetService(typeof(IUrlHelperFactory));
            return factory.GetUrlHelper(aweInfo.Html.ViewContext);
        }

        internal static string GetText<T, TReturn>(Expression<Func<T, TReturn>> o)
        {
            return GetExpressionText(o);
        }

        internal static object GetValue(this AweInfo ai, string cname, object value)
        {
            // An explicitly supplied value always wins over ViewData.
            if (value != null)
            {
                return value;
            }
            var val = ai.Html.ViewData.Eval(ai.Prop);
            // An empty property path means the control is bound to the whole model, so the model
            // itself is the fallback value.
            if (ai.Prop == string.Empty)
                val = val ?? ai.Html.ViewData.Model;

            return val;
        }

        internal static bool IsValueType(this Type type)
        {
            return type.GetTypeInfo().IsValueType;
        }

        internal static bool IsValidField(this AweInfo ai, string name)
        {
            // Only Invalid counts as invalid; Unvalidated, Skipped and Valid states all return
            // true.
            return ai.Html.ViewData.ModelState.GetValidationState(name) != ModelValidationState.Invalid;
        }

        internal static object Deserialize(string input)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject(input);
        }

        internal static T Deserialize<T>(string input)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(input);
        }

        internal static string Serialize(object input)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(input,
                Newtonsoft.Json.Formatting.None,
                new Newtonsoft.Json.JsonSerializerSettings { StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.EscapeHtml });
        }

        internal static string ToShortDateString(this DateTime input)
        {
            // "d" is the short date pattern of the current culture.
            return input.ToString("d");
        }

        internal static PropertyInfo[] GetProperties(this Type type)
        {
            return type.GetTypeInfo().GetProperties();
        }

        internal static Dictionary<string, object> DeserializeDict(string input)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(input);
        }

        internal static PropertyInfo GetProperty(this object obj, string propName)
        {
            // Matches public instance properties case-insensitively and returns null when none
            // matches.
            return obj.GetType().GetTypeInfo().GetProperty(propName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        internal static string GetHtmlContent(Func<object, HelperResult> template, IHtmlHelper html)
        {
            var sb = new StringBuilder();
            using (TextWriter strWriter = new StringWriter(sb))
            {
                // The template runs with a null model. The StringWriter is disposed before the
                // builder is read, so all output has been written by then.
                template(null).WriteTo(strWriter, HtmlEncoder.Default);
            }
            return sb.ToString();
        }
    }
}
