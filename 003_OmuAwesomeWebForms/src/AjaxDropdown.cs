/*
 * Renders an ajax dropdown field as a Jb of type "add": a hidden value input plus a select
 * element, whose own attributes are kept apart in editorHtmlAttributes. MidRender first builds the
 * input and wrapper attributes through the inherited InitAttributes. It then fills in the select's
 * id, class and disabled state, adds the shared ajax keys through Util.AddCommon and formats the
 * markup.
 */
#region using

using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Mvc;

#endregion

namespace Omu.AwesomeWebForms
{
    public class AjaxDropdown<T> : AwesomeHelper<T, AjaxDropdown<T>>, ILoad<AjaxDropdown<T>>
    {
        string action;
        string url;
        string dataFunc;
        bool load = true;
        IDictionary<string, string> editorHtmlAttributes = new Dictionary<string, string>();

        public AjaxDropdown(AweInfo o)
            : base(o)
        {
            Extensions.ReadMetasAndSetContextPrefix(this, ai);
        }
        internal override Jb MidRender()
        {
            IDictionary<string, string> inAttr;
            IDictionary<string, string> uiAttr;
            InitAttributes("AjaxDropdown", "awe-ajaxdropdown-field", out inAttr, out uiAttr);
            // The select id comes from the input id unless the caller set one; for example, input
            // id "CatId" gives "CatId-awed".
            editorHtmlAttributes.AddIfLacks("id", inAttr["id"] + "-awed");
            editorHtmlAttributes.AddClass("awe-display");
            editorHtmlAttributes.AddDisabled(enabled);
            var jb = new Jb("add");
            // The url is null when no Url is given and either DataFunc is set or no controller is
            // known; otherwise an explicit Url wins over the controller action.
            Util.AddCommon(new ComPrms(jb){ dataFunc = dataFunc, parameterFunc = parameterFunc, parameters = parameters, parents = parents, id = inAttr["id"], url = Util.GetUrl(ai, url, action, controller, area, dataFunc), enabled = enabled, load = load, type = "add" });
            // The hidden input carries data-notr='1' and the validation attributes, while the
            // select gets only editorHtmlAttributes.
            jb.Html = string.Format("<div {2}><input data-notr='1' {0} {1} /><select {3} ></select></div>",
                                    inAttr.DictToHtmlAttr(),
                                    ai.UnobsValid(unobsValid),
                                    uiAttr.DictToHtmlAttr(),
                                    editorHtmlAttributes.DictToHtmlAttr());
            return jb;
        }
        public AjaxDropdown<T> EditorHtmlAttributes(IDictionary<string, string> attr)
        {
            // This replaces the whole dictionary with a copy, so a later id or class stays off the
            // caller's instance.
            editorHtmlAttributes = new Dictionary<string, string>(attr);
            return this;
        }
        public AjaxDropdown<T> Load(bool o)
        {
            load = o;
            // As in AjaxCheckboxList, turning loading off also stops the controller name from
            // being derived by convention.
            if (!load)
            {
                autoUrl = false;
            }
            return this;
        }
        public AjaxDropdown<T> DataFunc(string o)
        {
            dataFunc = o;
            return this;
        }
        public AjaxDropdown<T> Url(string o)
        {
            url = o;
            return this;
        }
        public AjaxDropdown<T> Action(string o)
        {
            action = o;
            return this;
        }
    }
}
