/*
 * Renders a checkbox-list field as a Jb. MidRender builds the hidden input and wrapper attributes
 * through the inherited InitAttributes with multi set. It then writes the list options and the
 * shared ajax keys through Util.AddCommon, and finally sets the markup. The fluent setters only
 * store fields, so they affect the output only when called before rendering.
 */
#region using

using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Mvc;

#endregion

namespace Omu.AwesomeWebForms
{
    public sealed class AjaxCheckboxList<T> : AwesomeHelper<T, AjaxCheckboxList<T>>, ILoad<AjaxCheckboxList<T>>
    {
        string action;
        string url;
        string dataFunc;
        string mod;
        bool selectAll;
        bool load = true;
        public AjaxCheckboxList(AweInfo o)
            : base(o)
        {
            Extensions.ReadMetasAndSetContextPrefix(this, o);
        }

        internal override Jb MidRender()
        {
            IDictionary<string, string> inAttr;
            IDictionary<string, string> uiAttr;
            // multi is true, so a CSV string value is turned into an array and written to the
            // value attribute as JSON.
            InitAttributes("AjaxCheckboxList", "awe-ajaxcheckboxlist-field", out inAttr, out uiAttr, true);
            // nenc carries the inverse of Encode, and md carries the Mod string.
            var jb = new Jb("checkboxList").AddBool("nenc", !encode, false).Adds("nm", inAttr["name"]).AddBool("selectAll", selectAll, false).F("md", mod).Add("tag", tag.ToJson());
            Util.AddCommon(new ComPrms(jb){parents = parents, parameters = parameters, parameterFunc = parameterFunc, dataFunc = dataFunc, enabled = enabled, id = inAttr["id"], url = Util.GetUrl(ai, url, action, controller, area, dataFunc), load = load, type = "checkboxList" });
            // The hidden input gets disabled="disabled" unless the caller's input attributes
            // already set disabled.
            inAttr.AddIfLacks("disabled", "disabled");
            inAttr.AddOrMergeVal("class", "awe-array");
            // The wrapper div gets uiAttr, the hidden input gets inAttr plus the validation
            // attributes, and the inner awe-display div is left empty.
            jb.Html = string.Format("<div {0} ><input {1} {2} /><div class='awe-display'></div></div>", uiAttr.DictToHtmlAttr(), inAttr.DictToHtmlAttr(), ai.UnobsValid(unobsValid));
            return jb;
        }
        /// <summary>
        /// Returns 0 only when Mod is exactly "awem.ochkl"; any other mod, including none, gives 1.
        /// </summary>
        internal override int pro()
        {
            if (mod == "awem.ochkl")
            {
                return 0;
            }
            return 1;
        }

        public AjaxCheckboxList<T> SelectAll(bool o = true)
        {
            selectAll = o;
            return this;
        }
        public AjaxCheckboxList<T> Load(bool o)
        {
            load = o;
            // Turning loading off also turns off autoUrl, so no controller is derived by
            // convention. With no Url or Controller set, Util.GetUrl then gets a null controller
            // and returns null.
            if (!load)
            {
                autoUrl = false;
            }
            return this;
        }
        public AjaxCheckboxList<T> Mod(string o)
        {
            mod = o;
            return this;
        }
        public AjaxCheckboxList<T> DataFunc(string o)
        {
            dataFunc = o;
            return this;
        }
        public AjaxCheckboxList<T> Url(string o)
        {
            url = o;
            return this;
        }
        public AjaxCheckboxList<T> Action(string o)
        {
            action = o;
            return this;
        }
    }
}
