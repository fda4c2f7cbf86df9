/*
 * Renders a radio list whose options are loaded over AJAX. Setters record the URL, action, load
 * flag, data function and mod. `MidRender` calls the base `InitAttributes` and builds the
 * `radioList` script builder. It hands the builder to `Util.AddCommon` with a URL from
 * `Util.GetUrl`, then attaches the markup: an input inside a `div` that carries the field
 * attributes.
 */
using System.Collections.Generic;

namespace Omu.AwesomeWebForms
{
    public class AjaxRadioList<T> : AwesomeHelper<T, AjaxRadioList<T>>, ILoad<AjaxRadioList<T>>
    {
        private string action;
        private string url;
        private bool load = true;
        private string dataFunc;
        private string mod;

        public AjaxRadioList(AweInfo o) : base(o)
        {
            // Reads metadata and sets the context prefix at construction, before any fluent setter
            // runs.
            Extensions.ReadMetasAndSetContextPrefix(this, o);
        }

        internal override Jb MidRender()
        {
            IDictionary<string, string> inAttr, uiAttr;
            InitAttributes("AjaxRadioList", "awe-ajaxradiolist-field", out inAttr, out uiAttr);
            // `nenc` is written as the inverse of `encode`. The name comes from the input
            // attributes resolved just above.
            var jb = new Jb("radioList").AddBool("nenc", !encode, false).Adds("nm", inAttr["name"]).F("md", mod).Add("tag", tag.ToJson());

            Util.AddCommon(new ComPrms(jb) { parents = parents, parameters = parameters, parameterFunc = parameterFunc, dataFunc = dataFunc, enabled = enabled, url = Util.GetUrl(ai, url, action, controller, area, dataFunc), id = inAttr["id"], load = load, type = "radioList" });
            jb.Html = string.Format("<div {1} ><input {0} {2} /><div class='awe-display'></div></div>", inAttr.DictToHtmlAttr(), uiAttr.DictToHtmlAttr(), ai.UnobsValid(unobsValid));
            return jb;
        }

        public AjaxRadioList<T> Load(bool o)
        {
            load = o;
            // Turning loading off also clears the base `autoUrl` flag. Turning it back on does not
            // set that flag again.
            if (!load)
            {
                autoUrl = false;
            }
            return this;
        }

        public AjaxRadioList<T> Mod(string o)
        {
            mod = o;
            return this;
        }

        public AjaxRadioList<T> DataFunc(string o)
        {
            dataFunc = o;
            return this;
        }

        public AjaxRadioList<T> Url(string o)
        {
            url = o;
            return this;
        }

        public AjaxRadioList<T> Action(string o)
        {
            action = o;
            return this;
        }
    }
}
