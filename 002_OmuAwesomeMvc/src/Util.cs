/*
 * Static and extension helpers used while rendering fields. They build control URLs, serialize
 * dictionaries and tuples into JavaScript object literals of parallel keys and vals arrays, and
 * turn field names into element ids. They also resolve parent field names and fill the input and
 * wrapper attribute dictionaries. InitAttributes and InitAttributes2 take the field name from
 * AweInfo and keep caller-supplied attributes through AddIfLacks. They then write the value
 * attribute from an explicit string or a typed value, and add the validation, field and disabled
 * classes to the wrapper attributes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Omu.AwesomeMvc
{
    internal static class Util
    {
        /// <summary>
        /// A data function without an explicit url gives null, so no URL is generated. An explicit
        /// url is returned as is. With no url the action defaults to GetItems: url null, action
        /// null and controller Cat give ai.Action("GetItems", "Cat", area).
        /// </summary>
        internal static string GetUrl(AweInfo ai, string url, string action, string controller, string area, string dataFunc)
        {
            if (dataFunc != null && url == null)
            {
                return null;
            }
            string r = url;
            if (url == null)
            {
                r = ai.Action(action ?? "GetItems", controller, area);
            }
            return r;
        }

        /// <summary>
        /// Items.Add throws when the key is already present, so a second AddContext on the same
        /// request needs RemoveContext in between.
        /// </summary>
        internal static void AddContext<T>(this AwesomeHtmlHelper<T> ahtml, string prefix)
        {
            ahtml.Html.ViewContext.HttpContext.Items.Add(Settings.ContextKey, prefix);
        }

        internal static void RemoveContext<T>(this AwesomeHtmlHelper<T> ahtml)
        {
            ahtml.Html.ViewContext.HttpContext.Items.Remove(Settings.ContextKey);
        }

        /// <summary>
        /// Wraps each item in single quotes, with no other change: a and b give 'a','b', and an
        /// empty sequence gives an empty string.
        /// </summary>
        internal static string MakeJsArray(IEnumerable<string> arr)
        {
            return String.Join(",", arr.Select(o => "'" + o + "'").ToArray());
        }

        /// <summary>
        /// Keys and values come from the same dictionary, so their arrays line up by position: x
        /// mapped to 1 gives { keys:['x'], vals:['1']}. Null gives empty arrays.
        /// </summary>
        internal static string ToData(this IDictionary<string, string> o)
        {
            if (o == null)
            {
                return "{keys:[], vals:[]}";
            }

            return "{ keys:[" + MakeJsArray(o.Keys) + "], vals:[" + MakeJsArray(o.Values) + "]}";
        }

        /// <summary>
        /// Values are joined unquoted, so each one lands in the script as a JavaScript expression:
        /// p mapped to getP gives { keys:['p'], vals:[getP]}.
        /// </summary>
        internal static string ToParamFuncs(this IDictionary<string, string> o)
        {
            if (o == null)
            {
                return "{keys:[], vals:[]}";
            }

            return "{ keys:[" + MakeJsArray(o.Keys) + "], vals:[" + String.Join(",", o.Values) + "]}";
        }

        /// <summary>
        /// Values are serialized together as one JSON array, so numbers and objects keep their JSON
        /// types.
        /// </summary>
        internal static string ToParams(this IDictionary<string, object> o)
        {
            if (o == null)
            {
                return "{keys:[], vals:[]}";
            }

            return "{ keys:[" + MakeJsArray(o.Keys) + "], vals:" + o.Values.ToJson() + "}";
        }

        internal static string ToAttrParams(this IDictionary<string, object> o)
        {
            if (o == null)
            {
                return "''";
            }

            // Packs everything into one quoted string, keys joined by ';', then '|', then values
            // joined by ';': a=1 and b=2 give 'a;b|1;2'.
            return "'" + String.Join(";", o.Select(z => z.Key)) + "|" + String.Join(";", o.Select(z => z.Value.ToString())) + "'";
        }
        /// <summary>
        /// Each tuple holds an alias, a field name and a load-on-change flag, as added by
        /// AddParent. Names go through MakeId and the flag becomes 1 or 0. So ("parent",
        /// "Address.City", true) yields keys parent, vals Address_City and l 1.
        /// </summary>
        internal static string ToData(this IList<Tuple<string, string, bool>> o)
        {
            if (o == null)
            {
                return "{keys:[], vals:[], l:[]}";
            }

            return new
            {
                keys = o.Select(z => z.Item1),
                vals = o.Select(z => MakeId(z.Item2)),
                l = o.Select(z => z.Item3.ToBool())
            }.ToJson();
        }

        /// <summary>
        /// Same shape as ToData but without a flag array; each value is turned into an element id
        /// by MakeId.
        /// </summary>
        internal static string ToPopupData(this IList<KeyValuePair<string, string>> o)
        {
            if (o == null)
            {
                return "{keys:[], vals:[]}";
            }

            return new
            {
                keys = o.Select(z => z.Key),
                vals = o.Select(z => MakeId(z.Value))
            }.ToJson();
        }

        internal static bool IntToBool(this int o)
        {
            return o != 0;
        }

        /// <summary>
        /// Returns an int, 1 for true and 0 for false; the nullable overload below treats null as
        /// 0.
        /// </summary>
        internal static int ToBool(this bool o)
        {
            return o ? 1 : 0;
        }

        internal static int ToBool(this Boolean? o)
        {
            return !o.HasValue ? 0 : o.Value ? 1 : 0;
        }

        /// <summary>
        /// Gives "1" for true and null for false.
        /// </summary>
        internal static string ToAbBool(this bool o)
        {
            return o ? "1" : null;
        }

        /// <summary>
        /// Invariant culture keeps the digits free of locale formatting; null stays null.
        /// </summary>
        internal static string ToAbInt(this int? o)
        {
            return o == null ? null : o.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces '.', '[' and ']' with '_' and puts the prefix in front: ("Items[0].Name", "p")
        /// gives "pItems_0__Name". Null input gives null, whatever the prefix.
        /// </summary>
        internal static string MakeId(string s, string prefix = null)
        {
            if (s == null)
            {
                return null;
            }
            return (prefix ?? string.Empty) + s.Replace('.', '_').Replace('[', '_').Replace(']', '_');
        }

        internal static string JsEncode(string s)
        {
            // A single quote becomes \' and a double quote becomes &quot;, so it's becomes it\'s.
            return s?.Replace("'", "\\'").Replace("\"", "&quot;");
        }

        internal static string MakeIdJsArray(IEnumerable<string> arr)
        {
            return String.Join(",", arr.Select(o => "'" + MakeId(o) + "'").ToArray());
        }

        internal static string MakeJsArrayObj(IEnumerable<object> arr)
        {
            return String.Join(",", arr.Select(o => "'" + o + "'").ToArray());
        }

        /// <summary>
        /// The expression form resolves the name through the view's template prefix; AddParentByStr
        /// below passes useTemplate false, so its id is used as given.
        /// </summary>
        internal static void AddParentSt<T, TReturn>(this IHtmlHelper html, IList<Tuple<string, string, bool>> parents,
            Expression<Func<T, TReturn>> parentId, string alias, bool loadOnChange, bool useContext)
        {
            AddParent(html, parents, Autil.GetExpressionText(parentId), alias, loadOnChange, useContext, true);
        }

        internal static void AddParentByStr(this IHtmlHelper html, IList<Tuple<string, string, bool>> parents, string id, string alias, bool loadOnChange, bool useContext)
        {
            AddParent(html, parents, id, alias, loadOnChange, useContext, false);
        }

        private static void AddParent(IHtmlHelper html, IList<Tuple<string, string, bool>> parents, string id, string alias, bool loadOnChange, bool useContext, bool useTemplate)
        {
            string nid = html.GetStronglyTypedParentName(id, useContext, useTemplate);
            parents.Add(new Tuple<string, string, bool>(alias, nid, loadOnChange));
        }

        /// <summary>
        /// The result is the optional context prefix followed by either the template-qualified name
        /// or the raw name. With context off and template prefix Order, CustomerId becomes
        /// Order.CustomerId. Without an html helper the name comes back unchanged.
        /// </summary>
        internal static string GetStronglyTypedParentName(this IHtmlHelper html, string name, bool useContext, bool useTemplate)
        {
            if (html != null)
            {
                return (useContext ? AweUtil.GetContextPrefix(html) : string.Empty) + (useTemplate ? html.ViewContext.ViewData.TemplateInfo
                    .GetFullHtmlFieldName(name) : name);
            }

            return name;
        }

        /// <summary>
        /// Throws when the name is null or empty; both InitAttributes methods and GetId depend on
        /// getting a usable name here.
        /// </summary>
        internal static string FullName(this AweInfo o)
        {
            string name = o.GetFullName();
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Field should have a name");
            }

            return name;
        }

        /// <summary>
        /// A bool is lowercased to true or false, matching JavaScript literals. Other value types
        /// and strings go through ToNStr, and anything else is written as JSON. The value must not
        /// be null, since GetType is called on it.
        /// </summary>
        internal static string ToStrVal(object value)
        {
            string val;
            var typ = value.GetType();

            if (typ == typeof(bool))
            {
                val = value.ToString().ToLower();
            }
            else if (typ.IsValueType() || typ == typeof(string))
            {
                val = value.ToNStr();
            }
            else
            {
                val = value.ToJson();
            }
            return val;
        }

        /// <summary>
        /// Edits the dictionaries held by cfg in place. It returns the resolved value and also
        /// stores it in cfg.Value.
        /// </summary>
        internal static object InitAttributes2(AweInfo ai, IAweCfg cfg, string fieldClass, bool isEnabled = true, Func<object, string> valueRenderer = null)
        {
            string name = ai.FullName();

            var inAttrs = cfg.InputHtmlAttrs;
            var uiAttrs = cfg.HtmlAttrs;

            // The name returned here is the one used for the id and the value lookup below.
            name = inAttrs.AddIfLacks("name", name);
            inAttrs.AddIfLacks("id", ai.GetId(name, cfg.Prefix));

            inAttrs.AddClass("awe-val");

            // The value is resolved from the field name before the value attribute is written.
            cfg.Value = ai.GetValue(name, cfg.Value);

            // An explicit string value takes priority; the typed value and the renderer are used
            // only when Svalue is null.
            if (cfg.Svalue != null)
            {
                inAttrs.AddIfLacks("value", cfg.Svalue);
            }
            else if (cfg.Value != null)
            {
                if (valueRenderer != null)
                {
                    cfg.Value = valueRenderer(cfg.Value);
                }

                // A renderer that gives null leaves the value attribute out.
                var typ = cfg.Value?.GetType();
                // A false bool writes no value attribute at all, while true is written as
                // lowercase true.
                if (typ == typeof(bool))
                {
                    if ((bool) cfg.Value)
                    {
                        inAttrs.AddIfLacks("value", cfg.Value.ToString().ToLower());
                    }
                }

                else if (typ != null && (typ.IsValueType() || typ == typeof(string)))
                {
                    inAttrs.AddIfLacks("value", cfg.Value.ToNStr());
                }

                else if (typ != null)
                {
                    inAttrs.AddIfLacks("value", cfg.Value.ToJson());
                }
            }

            // The check uses the name actually stored in the attributes, which may be one the
            // caller supplied.
            if (!ai.IsValidField(inAttrs["name"]))
            {
                uiAttrs.AddClass("input-validation-error");
            }

            uiAttrs.AddOrMergeVal("class", fieldClass);
            uiAttrs.AddOrMergeVal("class", "awe-field");

            if (!isEnabled)
            {
                uiAttrs.AddClass("awe-disabled");
            }

            return cfg.Value;
        }

        /// <summary>
        /// Builds new attribute dictionaries from the anonymous-object and dictionary forms and
        /// hands them back through the out parameters. Here the renderer's output replaces any
        /// svalue passed in. When it returns null, the typed value is written instead.
        /// </summary>
        internal static object InitAttributes(AweInfo ai, object value, string svalue, string prefix, string cssClass, object inputHtmlAttributes,
            IDictionary<string, object> inputDictHtmlAttributes, object htmlAttributes, IDictionary<string, object> dictHtmlAttributes, string fieldClass,
            out IDictionary<string, string> inAttr, out IDictionary<string, string> uiAttr, bool isEnabled = true, Func<object, string> valueRenderer = null
            , bool multi = false)
        {
            string name = ai.FullName();

            inAttr = inputHtmlAttributes.GetHtmlAttributesDictionary(inputDictHtmlAttributes);
            name = inAttr.AddIfLacks("name", name);
            inAttr.AddIfLacks("id", ai.GetId(name, prefix));

            inAttr.AddClass("awe-val");

            value = ai.GetValue(name, value);

            if (valueRenderer != null)
            {
                svalue = valueRenderer(value);
            }

            if (svalue != null)
            {
                inAttr.AddIfLacks("value", svalue);
            }
            else if (value != null)
            {
                var valtyp = value.GetType();

                // For multi-value fields a string value is passed to CsvStrToArr. A non-null
                // result replaces it, and the array is then written as JSON instead of as the raw
                // string.
                if (multi && valtyp == typeof(string))
                {
                    object arr = ai.CsvStrToArr(value.ToString());
                    if (arr != null)
                    {
                        value = arr;
                        valtyp = value.GetType();
                    }
                }

                // Unlike InitAttributes2, a false bool is written too, as "false".
                if (valtyp == typeof(bool))
                {
                    inAttr.AddIfLacks("value", value.ToString().ToLower());
                }

                else if (valtyp.IsValueType() || valtyp == typeof(string))
                {
                    inAttr.AddIfLacks("value", value.ToNStr());
                }

                else
                {
                    inAttr.AddIfLacks("value", value.ToJson());
                }
            }

            uiAttr = htmlAttributes.GetHtmlAttributesDictionary(dictHtmlAttributes);

            if (!ai.IsValidField(inAttr["name"]))
            {
                uiAttr.AddClass("input-validation-error");
            }


            uiAttr.AddOrMergeVal("class", fieldClass);
            uiAttr.AddOrMergeVal("class", "awe-field");


            // The caller's css class is added after the field classes.
            if (cssClass != null)
            {
                uiAttr.AddClass(cssClass);
            }

            if (!isEnabled)
            {
                uiAttr.AddClass("awe-disabled");
            }

            return value;
        }

        /// <summary>
        /// Starts from MakeId of the full name and prefix: name A.B with prefix x gives xA_B. An id
        /// in the dictionary replaces it, and an id property on the object wins over both. The
        /// dictionary must not be null, since ContainsKey is called on it.
        /// </summary>
        internal static string GetId(AweInfo ai, string prefix, object inputHtmlAttributes, IDictionary<string, object> inputDictHtmlAttributes)
        {
            string id = MakeId(ai.FullName(), prefix);
            object sid = null;
            if (inputDictHtmlAttributes.ContainsKey("id"))
            {
                sid = inputDictHtmlAttributes["id"];
            }
            if (inputHtmlAttributes != null)
            {
                var pi = inputHtmlAttributes.GetProperty("id");
                if (pi != null)
                {
                    sid = pi.GetValue(inputHtmlAttributes, null).ToString();
                }
            }

            if (sid != null)
            {
                id = sid.ToString();
            }
            return id;
        }

        /// <summary>
        /// Accepts a lambda whose body is a member access, either directly or wrapped in a Convert
        /// node. The Convert node appears when a value-type member is boxed, as in
        /// Expression&lt;Func&lt;T, object&gt;&gt; over an int property. A non-lambda throws
        /// ArgumentNullException, and any other body throws ArgumentException.
        /// </summary>
        internal static MemberExpression GetMemberInfo(Expression method)
        {
            var le = method as LambdaExpression;
            if (le == null)
            {
                throw new ArgumentNullException(nameof(method));
            }

            MemberExpression me = null;
            if (le.Body.NodeType == ExpressionType.Convert)
            {
                me = ((UnaryExpression)le.Body).Operand as MemberExpression;
            }
            else if (le.Body.NodeType == ExpressionType.MemberAccess)
            {
                me = le.Body as MemberExpression;
            }

            if (me == null)
            {
                throw new ArgumentException(nameof(method));
            }
            return me;
        }

        /// <summary>
        /// Flattens one level: arrays are spread, single values are wrapped, and the two are
        /// joined. So 1 and [2, 3] give an object array of 1, 2 and 3. Neither argument may be
        /// null, since GetType is called on both.
        /// </summary>
        internal static object MergeParams(object currVal, object sndVal)
        {
            return (currVal.GetType().IsArray ? ((Array)currVal).Cast<object>().ToArray() : new[] { currVal })
                .Concat(sndVal.GetType().IsArray ? ((Array)sndVal).Cast<object>().ToArray() : new[] { sndVal }).ToArray();
        }
    }
}
