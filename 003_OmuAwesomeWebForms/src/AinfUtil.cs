/*
 * Helpers that read an AweInfo and answer one question in either hosting mode: through the MVC
 * HtmlHelper when Html is set, or through the WebForms control or page when Control or Page is
 * set. Each method checks these members in its own order and falls back to a plain value when none
 * applies.
 */
namespace Omu.AwesomeWebForms
{
    using System.Linq;
    using System;

    using System.Collections.Generic;
    using System.Web.Mvc;

    internal static class AinfUtil
    {
        internal static object CsvStrToArr(AweInfo ai, string val)
        {
            // Splits only when a WebForms control is attached; under MVC, or for blank input, the
            // result is null. Example: "a,b" gives ["a","b"].
            if (ai.Control != null && !string.IsNullOrWhiteSpace(val))
            {
                return val.Split(',');
            }

            return null;
        }

        internal static string Action(AweInfo ai, string action, string controller, string area = null)
        {
            if (ai.Html != null)
            {
                return Autil.Action(Autil.GetUrlHelper(ai), action, controller, area);
            }

            // Without MVC the path is built by hand: area "x", controller "Home" and action
            // "Index" give "/x/Home/Index", which is then resolved from the application root with
            // "~".
            var res = "/";
            if (area != null)
            {
                res += area + "/";
            }

            res += controller + "/" + action;
            if (ai.Control != null)
            {
                return ai.Control.ResolveUrl("~" + res);
            }

            return ai.Page != null ? ai.Page.ResolveUrl("~" + res) : res;
        }

        internal static string UnobsValid(AweInfo ai)
        {
            if (ai.Html != null)
            {
                var validationAttributes = ai.Html.GetUnobtrusiveValidationAttributes(ai.Prop, ai.Metadata);
                // Joins the attributes as key="value" pairs, each followed by a space.
                return validationAttributes.Aggregate(string.Empty, (c, v) => c + v.Key + "=\"" + v.Value + "\" ");
            }

            return string.Empty;
        }

        internal static bool IsValidField(AweInfo ai, string name)
        {
            return ai.Html == null || ai.Html.ViewData.ModelState.IsValidField(name);
        }

        internal static object GetValue(this AweInfo ai, string cname)
        {
            if (ai.Control != null)
            {
                return ai.Control.Value;
            }

            if (ai.Html != null)
            {
                var val = ai.Html.ViewData.Eval(cname);
                // An empty Prop means the model itself is bound, so the metadata's model is used
                // when Eval yields null.
                if (ai.Prop == string.Empty)
                {
                    val = val ?? ai.Html.ViewData.ModelMetadata.Model;
                }

                return val;
            }

            return null;
        }

        internal static string GetFullName(this AweInfo o)
        {
            if (o.Control != null)
            {
                return o.Control.UniqueID;
            }

            return o.Html != null ? 
                o.Html.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(o.Prop) : 
                o.Prop;
        }

        internal static string GetId(this AweInfo o, string name, string prefix)
        {
            if (o.Control != null)
            {
                return o.Control.ClientID;
            }

            return Util.MakeId(name, prefix);
        }
    }
}
