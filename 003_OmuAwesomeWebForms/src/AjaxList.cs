/*
 * Renders an AJAX-loaded list as markup followed by a script-builder object (`Jb`). The fluent
 * setters only record options in fields. `Render` reads those fields to build an HTML shell, which
 * is a `ul` or a table, and the `Jb` that carries the search URL and flags. `Util.AddCommon` then
 * adds the parents, parameters and id to that `Jb`.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Omu.AwesomeWebForms
{
    public sealed class AjaxList<T> : AwesomeHelperBase, IAwesomeHelperParent<AjaxList<T>>
    {
        /// <summary>
        /// Name passed with `ai.Prop + "AjaxList"` to build the default search URL when `url` is
        /// not set.
        /// </summary>
        private string action;
        private string moreText;
        private string url;
        internal string parameterFunc;
        private object htmlAttributes;
        /// <summary>
        /// Starts as an empty dictionary, so `GetHtmlAttributesDictionary` has a dictionary to
        /// merge with the anonymous-object attributes even when no dictionary overload was called.
        /// </summary>
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        private string prefix;
        private string cssClass;
        private bool tableLayout;
        private bool loadOnParentChange;
        /// <summary>
        /// Filled through `Util.AddParentByStr` or `Util.AddParentSt`, so each `Parent` call adds
        /// one entry instead of replacing the last.
        /// </summary>
        private readonly IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        private readonly IDictionary<string, object> parameters = new Dictionary<string, object>();

        public AjaxList(AweInfo aweInfo)
            : base(aweInfo)
        {
            // Settings are applied first. A localized more-text from `Settings.GetText` then
            // replaces the setting's value, unless it is null.
            Extensions.ReadSettings(this, typeof(Settings.AjaxList));
            if (Settings.GetText != null)
            {
                Setv(ref moreText, Settings.GetText("AjaxList", "MoreText"));
            }
            prefix = AweUtil.GetContextPrefix(aweInfo.Html);
        }

        /// <summary>
        /// Replaces `s` only when `s1` is not null, so a missing localized text leaves the
        /// configured value in place.
        /// </summary>
        private static void Setv(ref string s, string s1)
        {
            if (s1 != null)
            {
                s = s1;
            }
        }

        public AjaxList<T> LoadOnParentChange(bool o)
        {
            loadOnParentChange = o;
            return this;
        }

        public AjaxList<T> TableLayout(bool o)
        {
            tableLayout = o;
            return this;
        }

        public AjaxList<T> HtmlAttributes(object fieldAttr)
        {
            htmlAttributes = fieldAttr;
            return this;
        }

        public AjaxList<T> HtmlAttributes(IDictionary<string, object> fieldAttr)
        {
            dictHtmlAttributes = fieldAttr;
            return this;
        }

        public AjaxList<T> Url(string o)
        {
            url = o;
            return this;
        }

        public AjaxList<T> MoreText(string o)
        {
            moreText = o;
            return this;
        }

        public AjaxList<T> Action(string o)
        {
            action = o;
            return this;
        }

        public AjaxList<T> Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            Util.AddParentByStr(ai.Html, parents, parentId, alias, loadOnChange, context);
            return this;
        }

        public AjaxList<T> Parent<TReturn>(Expression<Func<T, TReturn>> parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            Util.AddParentSt(ai.Html, parents, parentId, alias, loadOnChange, context);
            return this;
        }

        public AjaxList<T> Parameter(string name, object value)
        {
            // `Dictionary.Add` throws `ArgumentException` when the same name is added twice, so
            // each parameter name may be used only once.
            parameters.Add(name, value);
            return this;
        }

        public AjaxList<T> ParameterFunc(string jsfunc)
        {
            parameterFunc = jsfunc;
            return this;
        }

        public AjaxList<T> Prefix(string s)
        {
            prefix = s;
            return this;
        }

        public AjaxList<T> CssClass(string s)
        {
            cssClass = s;
            return this;
        }

        internal override string Render()
        {
            var name = Util.FullName(ai);
            var attr = Extensions.GetHtmlAttributesDictionary(htmlAttributes, dictHtmlAttributes);
            // The id is added before `attr["id"]` is read further down, and any id the caller
            // supplied is kept.
            Extensions.AddIfLacks(attr, "id", AinfUtil.GetId(ai, name, prefix));
            Extensions.AddClass(attr, "awe-ajaxlist");
            if (cssClass != null)
            {
                Extensions.AddClass(attr, cssClass);
            }

            // The `awe-srl` class sits on the outer `ul` only in list layout; in table layout it
            // goes on the `tbody` in the markup below.
            if (!tableLayout)
            {
                Extensions.AddClass(attr, "awe-srl");
            }

            var html = tableLayout ? string.Format("<table {0}><thead></thead><tbody class='awe-srl'></tbody></table>", attr.DictToHtmlAttr()) : string.Format("<ul {0}></ul>", attr.DictToHtmlAttr());
            // The URL built here is stored in the field, so a later `Render` reuses it instead of
            // rebuilding it. For example, with `ai.Prop` "Meals" and no action set, "Search" and
            // "MealsAjaxList" are passed.
            if (url == null)
            {
                url = Autil.Action(ai, action ?? "Search", ai.Prop + "AjaxList", null);
            }

            var jb = new Jb("ajaxList").Adds("searchUrl", url).Adds("mt", moreText).AddBool("tl", tableLayout, false).AddBool("lpc", loadOnParentChange, false);
            Util.AddCommon(new ComPrms(jb) { parents = parents, parameters = parameters, parameterFunc = parameterFunc, id = attr["id"], type = "ajaxList" });
            // The HTML shell comes first, followed by the serialized script-builder text.
            return html + jb.ToString();
        }
    }
}
