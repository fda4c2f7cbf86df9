/*
 * Helpers shared by the field widgets. They turn option objects into dictionaries and tuples,
 * build the hidden input and wrapper attribute sets with the field's current value, compose ids,
 * parent names and action urls, and write the common ajax keys of a Jb. Parents travel as tuples
 * of alias, field name and load-on-change, which ToData sends to the client as n, id and ch.
 * ComPrms gathers the values AddCommon writes, so each widget fills one object instead of passing
 * a long argument list.
 */
#region using

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Web.Mvc;

#endregion

namespace Omu.AwesomeWebForms
{
    internal static class Util
    {
        internal static Dictionary<string, object> ParameterOptsToDict(IEnumerable<ParameterOpt> parameterOpts)
        {
            // Null input gives null, not an empty dictionary, and duplicate names throw, as
            // ToDictionary does.
            return parameterOpts == null ? null : parameterOpts.ToDictionary(o => o.Name, o => o.Value);
        }
        internal static IList<Tuple<string, string, bool>> ParentOptsToTuples(IEnumerable<ParentOpt> parentOpts)
        {
            // A missing alias becomes "parent" and a missing LoadOnChange becomes true, matching
            // the defaults of the Parent methods.
            return parentOpts == null
                       ? null
                       : parentOpts.Select(
                           o => new Tuple<string, string, bool>(o.Alias ?? "parent", o.Id, o.LoadOnChange ?? true)).ToList();
        }
        /// <summary>
        /// Both methods return the inline style only when Settings.UseInlineStyleAndJS is on;
        /// otherwise this one gives an empty string and the next one gives the o-hid class.
        /// </summary>
        internal static string HiddenAttrIfAllowed()
        {
            return Settings.UseInlineStyleAndJS ? " style=\"display:none;\" " : string.Empty;
        }
        internal static string HiddenAttrOrClassHid()
        {
            return Settings.UseInlineStyleAndJS ? " style=\"display:none;\" " : " class=\"o-hid\" ";
        }
        internal static string GetClearButton(bool enabled)
        {
            var disabled = enabled ? string.Empty : "disabled=\"disabled\"";
            return string.Format("<button class=\"awe-btn awe-clrbtn\" type=\"button\" {0} aria-label=\"clear value\">{1}</button>", disabled, Settings.Lookup.ClearButtonText);
        }
        internal static string ToJson(IDictionary<string, object> dict)
        {
            var json = "{";
            var comma = string.Empty;
            // Null values are left out, and the comma is set only after the first written entry.
            // So two non-null entries give {"a": x,"b": y}, with each value from Autil.Serialize,
            // and an empty dictionary gives {}.
            foreach (var kv in dict.Where(o => o.Value != null))
            {
                json += comma + "\"" + kv.Key + "\": " + Autil.Serialize(kv.Value);
                comma = ",";
            }
            json += "}";
            return json;
        }
        internal static string GetDisbStr(bool enabled)
        {
            if (!enabled)
            {
                return ("disabled=\"disabled\"");
            }
            return string.Empty;
        }
        internal static string GetUrl(AweInfo ai, string url, string action, string controller, string area, string dataFunc = null)
        {
            // Returns null when there is no explicit url and either a client data function
            // supplies the data or no controller is known. Otherwise the url wins; failing that,
            // the action defaults to GetItems, so controller "Cat" with no action gives the url of
            // Cat's GetItems action.
            if (url == null && (dataFunc != null || controller == null))
            {
                return null;
            }
            return url ?? Autil.Action(ai, action ?? "GetItems", controller, area);
        }
        internal static void AddContext<T>(AwesomeHtmlHelper<T> ahtml, string prefix)
        {
            // HttpContext.Items.Add throws on a key already present, so each AddContext needs its
            // RemoveContext before the next one.
            ahtml.Html.ViewContext.HttpContext.Items.Add(Settings.ContextKey, prefix);
        }
        internal static void RemoveContext<T>(AwesomeHtmlHelper<T> ahtml)
        {
            ahtml.Html.ViewContext.HttpContext.Items.Remove(Settings.ContextKey);
        }
        internal static string ToParams(this IDictionary<string, object> o)
        {
            // Parameters go to the client as a JSON array of objects with Key and Value members.
            return o.Select(kv => new { kv.Key, kv.Value }).ToArray().ToJson();
        }
        internal static string ToData(this IList<Tuple<string, string, bool>> o)
        {
            // Each parent becomes {n: alias, id: field id, ch: load-on-change}, with the field
            // name turned into an id by MakeId.
            return o.Select(t => new { n = t.Item1, id = MakeId(t.Item2), ch = t.Item3 }).ToArray().ToJson();
        }
        internal static bool IntToBool(this int o)
        {
            return o != 0;
        }
        /// <summary>
        /// These return 1 or 0 rather than a bool, and a null bool? counts as 0.
        /// </summary>
        internal static int ToBool(this bool o)
        {
            return o ? 1 : 0;
        }
        internal static int ToBool(this bool? o)
        {
            if (!o.HasValue)
                return 0;
            return (o.Value) ? (1) : (0);
        }
        internal static string ToAbInt(this int? o)
        {
            if (!o.HasValue)
                return null;
            return o.Value.ToString(CultureInfo.InvariantCulture);
        }
        internal static string MakeId(string s, string prefix = null)
        {
            // Dots and square brackets each become an underscore, and the prefix goes in front of
            // the result. For example, "Items[0].Name" with prefix "p" gives "pItems_0__Name",
            // while a null name gives null even when a prefix is given.
            return s == null ? null : (prefix ?? string.Empty) + s.Replace('.', '_').Replace('[', '_').Replace(']', '_');
        }
        internal static string JsEncode(string s)
        {
            // Single quotes are backslash-escaped and double quotes become &quot;, so the text can
            // sit inside a single-quoted script string within an HTML attribute.
            return s == null ? null : s.Replace("\'", "\\'").Replace("\"", "&quot;");
        }
        /// <summary>
        /// The expression form resolves the name from the lambda and applies the template prefix;
        /// the string form uses the id as given.
        /// </summary>
        internal static void AddParentSt<T, TReturn>(HtmlHelper html, IList<Tuple<string, string, bool>> parents, Expression<Func<T, TReturn>> parentId, string alias, bool loadOnChange, bool useContext)
        {
            AddParent(html, parents, Autil.GetExpressionText(parentId, html), alias, loadOnChange, useContext, true);
        }
        internal static void AddParentByStr(HtmlHelper html, IList<Tuple<string, string, bool>> parents, string id, string alias, bool loadOnChange, bool useContext)
        {
            AddParent(html, parents, id, alias, loadOnChange, useContext, false);
        }
        private static void AddParent(HtmlHelper html, IList<Tuple<string, string, bool>> parents, string id, string alias, bool loadOnChange, bool useContext, bool useTemplate)
        {
            // The tuple order alias, name, load-on-change is the order ToData reads.
            var par = html.GetStronglyTypedParentName(id, useContext, useTemplate);
            parents.Add(new Tuple<string, string, bool>(alias, par, loadOnChange));
        }
        internal static string GetStronglyTypedParentName(this HtmlHelper html, string name, bool useContext, bool useTemplate)
        {
            // Without an HtmlHelper the name is returned as is. Otherwise the context prefix goes
            // first, then the name, run through the template's full field name when useTemplate is
            // set; for example, "CatId" under template prefix "Order" gives "Order.CatId" after
            // that context prefix.
            return html == null
                       ? name
                       : (useContext ? AweUtil.GetContextPrefix(html) : string.Empty) +
                         (useTemplate ? html.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(name) : name);
        }
        internal static string FullName(this AweInfo o)
        {
            string fullName = AinfUtil.GetFullName(o);
            // A null or empty full name throws, so a widget without a name cannot render.
            if (string.IsNullOrEmpty(fullName))
            {
                throw new ArgumentException("Field should have a name");
            }
            return fullName;
        }
        internal static object InitAttributes2(AweInfo ai, IAweCfg cfg, string fieldClass, bool isEnabled = true, Func<object, string> valueRenderer = null)
        {
            string name = ai.FullName();
            var inAttr = cfg.InputHtmlAttrs;
            var uiAttr = cfg.HtmlAttrs;
            // The name actually stored on the input, which is the caller's name attribute when one
            // was given, is the one used for the id, the value lookup and the validation check.
            name = inAttr.AddIfLacks("name", name);
            inAttr.AddIfLacks("id", AinfUtil.GetId(ai, name, cfg.Prefix));
            inAttr.AddClass("awe-val");
            cfg.Value = Autil.GetValue(ai, name, cfg.Value);
            // An explicit string value wins over Value, and the renderer runs only when there is
            // no Svalue.
            if (cfg.Svalue != null)
            {
                inAttr.AddIfLacks("value", cfg.Svalue);
            }
            else if (cfg.Value != null)
            {
                if (valueRenderer != null)
                {
                    cfg.Value = valueRenderer.Invoke(cfg.Value);
                }
                // A renderer that gives null leaves the value attribute out.
                var type = cfg.Value?.GetType();
                // A value that is still a bool writes "true" when true and no value attribute when
                // false. Value types and strings are written as plain text, and anything else as
                // JSON.
                if (type == typeof(bool))
                {
                    if ((bool)cfg.Value)
                    {
                        inAttr.AddIfLacks("value", cfg.Value.ToString().ToLower());
                    }
                }
                else if (type != null && (Autil.IsValueType(type) || type == typeof(string)))
                {
                    inAttr.AddIfLacks("value", cfg.Value.ToNStr());
                }
                else if (type != null)
                {
                    inAttr.AddIfLacks("value", cfg.Value.ToJson());
                }
            }
            if (!Autil.IsValidField(ai, inAttr["name"]))
                uiAttr.AddClass("input-validation-error");
            uiAttr.AddOrMergeVal("class", fieldClass);
            uiAttr.AddFieldClasses();
            if (!isEnabled)
                uiAttr.AddClass("awe-disabled");
            return cfg.Value;
        }
        internal static object InitAttributes(AweInfo ai, object value, string svalue, string prefix, string cssClass, object inputHtmlAttributes, IDictionary<string, object> inputDictHtmlAttributes, object htmlAttributes, IDictionary<string, object> dictHtmlAttributes, string fieldClass, out IDictionary<string, string> inAttr, out IDictionary<string, string> uiAttr, bool isEnabled = true, Func<object, string> valueRenderer = null, bool multi = false)
        {
            string name = ai.FullName();
            inAttr = Extensions.GetHtmlAttributesDictionary(inputHtmlAttributes, inputDictHtmlAttributes);
            name = inAttr.AddIfLacks("name", name);
            inAttr.AddIfLacks("id", AinfUtil.GetId(ai, name, prefix));
            inAttr.AddClass("awe-val");
            value = Autil.GetValue(ai, name, value);
            // Unlike InitAttributes2, the renderer runs first and its result replaces any Svalue;
            // only a null result falls through to the raw value.
            if (valueRenderer != null)
            {
                svalue = valueRenderer.Invoke(value);
            }
            if (svalue != null)
            {
                inAttr.AddIfLacks("value", svalue);
            }
            else if (value != null)
            {
                // With multi, a control's posted CSV string becomes an array, written as JSON.
                if (multi && value is string)
                {
                    value = AinfUtil.CsvStrToArr(ai, (string)value) ?? value;
                }
                var type = value.GetType();
                // Here false is written too, as "false"; for example, 5 gives "5" and a list gives
                // its JSON.
                if (type == typeof(bool))
                {
                    inAttr.AddIfLacks("value", value.ToString().ToLower());
                }
                else if (Autil.IsValueType(type) || type == typeof(string))
                {
                    inAttr.AddIfLacks("value", value.ToNStr());
                }
                else
                {
                    inAttr.AddIfLacks("value", value.ToJson());
                }
            }
            // Wrapper classes are added in this order: the validation error class when the field
            // is invalid, the field class, the shared field classes, the caller's CssClass and
            // finally awe-disabled.
            uiAttr = Extensions.GetHtmlAttributesDictionary(htmlAttributes, dictHtmlAttributes);
            if (!Autil.IsValidField(ai, inAttr["name"]))
                uiAttr.AddClass("input-validation-error");
            uiAttr.AddOrMergeVal("class", fieldClass);
            uiAttr.AddFieldClasses();
            if (cssClass != null)
                uiAttr.AddClass(cssClass);
            if (!isEnabled)
                uiAttr.AddClass("awe-disabled");
            // The returned value is the possibly converted one, which the helper stores back into
            // its own value field.
            return value;
        }
        /// <summary>
        /// An id from the object attributes is read last, so it wins over one in the dictionary,
        /// and either one wins over the id made from the full name and prefix.
        /// </summary>
        internal static string GetId(AweInfo ai, string prefix, object inputHtmlAttributes, IDictionary<string, object> inputDictHtmlAttributes)
        {
            var id = MakeId(ai.FullName(), prefix);
            object objId = null;
            if (inputDictHtmlAttributes.ContainsKey("id"))
            {
                objId = inputDictHtmlAttributes["id"];
            }
            if (inputHtmlAttributes != null)
            {
                var info = Autil.GetProperty(inputHtmlAttributes, "id");
                if (info != null)
                {
                    objId = info.GetValue(inputHtmlAttributes, null).ToString();
                }
            }
            if (objId != null)
                id = objId.ToString();
            return id;
        }
        internal static MemberExpression GetMemberInfo(Expression method)
        {
            var lambda = method as LambdaExpression;
            if (lambda == null)
                throw new ArgumentNullException("method");

            MemberExpression memberExpr = null;

            // A Convert body covers lambdas whose member is boxed or cast, such as x =>
            // (object)x.Count. A plain member access is taken as is, and anything else throws.
            if (lambda.Body.NodeType == ExpressionType.Convert)
            {
                memberExpr =
                    ((UnaryExpression) lambda.Body).Operand as MemberExpression;
            }
            else if (lambda.Body.NodeType == ExpressionType.MemberAccess)
            {
                memberExpr = lambda.Body as MemberExpression;
            }

            if (memberExpr == null)
                throw new ArgumentException("method");

            return memberExpr;
        }
        internal static object MergeParams(object currVal, object sndVal)
        {
            // Arrays are flattened one level and non-arrays become single items; for example,
            // current [1, 2] and second 3 give [1, 2, 3].
            var firstValues = currVal.GetType().IsArray ? ((Array)currVal).Cast<object>().ToArray() : new[] { currVal };
            var sndValues = sndVal.GetType().IsArray ? ((Array)sndVal).Cast<object>().ToArray() : new[] { sndVal };
            return firstValues.Concat(sndValues).ToArray();
        }
        internal static Jb AddCommon(ComPrms p)
        {
            p.jb.F("dataFunc", p.dataFunc).F("parameterFunc", p.parameterFunc).F("parameterFunc", p.parameterFuncs);
            // Null parents or parameters are skipped, so those keys are absent from the Jb rather
            // than empty.
            if (p.parents != null)
            {
                p.jb.Add("parents", ToData(p.parents));
            }
            if (p.parameters != null)
            {
                p.jb.Add("parameters", ToParams(p.parameters));
            }
            p.jb.Adds("id", p.id).Addsv("url", p.url).Addsv("prefix", p.prefix).AddEnabled(p.enabled).AddBool("load", p.load).Addsv("type", p.type);
            return p.jb;
        }
    }
    /// <summary>
    /// Holds the values Util.AddCommon writes. Only jb is set by the constructor, and the rest are
    /// filled by object initializers.
    /// </summary>
    internal class ComPrms
    {
        public string[] parameterFuncs;
        public IList<Tuple<string, string, bool>> parents;
        public IDictionary<string, object> parameters;
        public string parameterFunc;
        public string dataFunc;
        public bool? enabled;
        public string id;
        public string url;
        public bool? load;
        public string type;
        public Jb jb;
        public string prefix;
        public ComPrms(Jb jb)
        {
            this.jb = jb;
        }
    }
}
