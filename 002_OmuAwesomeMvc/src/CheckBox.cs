/*
 * Builds a checkbox from a hidden input that carries the value and a visible editor input. The
 * constructor first reads property metadata into cfg, then runs the global
 * Settings.CheckboxModFunc hook, so chained calls made afterwards override both. Every setter only
 * writes cfg. MidRender turns cfg into markup and a Jb named "chk" holding the id and client
 * flags. Render and GetParts both go through MidRender, which changes cfg's dictionaries in place.
 */
using System;
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public class CheckBox : AwesomeHelperBase, IAwesomeHelper<CheckBox>, IPartRender<CheckBox> {
        readonly CheckboxCfg cfg = new CheckboxCfg();

        public CheckBox(AweInfo aweInfo) : base(aweInfo) {
            Extensions.ReadPropMetasAndSetContextPrefix(cfg, aweInfo);
            if (Settings.CheckboxModFunc != null) {
                Settings.CheckboxModFunc(this);
            }
        }

        /// <summary>
        /// The value is turned into a string with ToNStr. With the default dictionary, adding the
        /// same name twice throws ArgumentException.
        /// </summary>
        public CheckBox EditorAttr(string name, object val) {
            cfg.EditorAttrs.Add(name, Extensions.ToNStr(val));
            return this;
        }

        /// <summary>
        /// The first argument goes to the outer field element and the second to the hidden input.
        /// Each call merges into the dictionaries already there, and Merge's result is assigned
        /// back.
        /// </summary>
        public CheckBox HtmlAttributes(object fieldAttributes, object inputAttributes = null) {
            cfg.InputHtmlAttrs = cfg.InputHtmlAttrs.Merge(AweHelperUtil.GetAttrDictFromObj(inputAttributes));
            cfg.HtmlAttrs = cfg.HtmlAttrs.Merge(AweHelperUtil.GetAttrDictFromObj(fieldAttributes));
            return this;
        }

        public CheckBox HtmlAttributes(IDictionary<string, object> fieldAttributes, IDictionary<string, object> inputAttributes = null) {
            cfg.InputHtmlAttrs = cfg.InputHtmlAttrs.Merge(inputAttributes);
            cfg.HtmlAttrs = cfg.HtmlAttrs.Merge(fieldAttributes);
            return this;
        }

        public CheckBox Value(bool o) {
            cfg.Value = o;
            return this;
        }

        public CheckBox Svalue(string o) {
            cfg.Svalue = o;
            return this;
        }

        public CheckBox SyncScript() {
            cfg.SyncScript = true;
            return this;
        }

        public CheckBox EmptyFalseVal() {
            cfg.EmptyFalseVal = true;
            return this;
        }

        public CheckBox Enabled(bool o = true) {
            cfg.Enabled = o;
            return this;
        }

        public CheckBox Prefix(string s) {
            cfg.Prefix = s;
            return this;
        }

        /// <summary>
        /// The class goes on the hidden input's attributes, not on the outer field element.
        /// </summary>
        public CheckBox CssClass(string o) {
            cfg.InputHtmlAttrs.AddClass(o);
            return this;
        }

        public CheckBox Mod(string o) {
            cfg.Mod = o;
            return this;
        }

        public CheckBox RenderDisp(Func<CheckboxCfg, string> o) {
            cfg.RenderDisp = o;
            return this;
        }

        internal override string Render() {
            return MidRender().Render(cfg.SyncScript);
        }

        /// <summary>
        /// Util.InitAttributes2 fills the attributes first, so the id read below comes from them.
        /// For an id "Agree", the visible editor gets "Agree-awed" unless an editor id was set.
        /// </summary>
        private Jb MidRender() {
            Util.InitAttributes2(ai, cfg, "awe-chk-field", true);
            var at = cfg.InputHtmlAttrs;
            var id = at["id"];
            var ea = cfg.EditorAttrs;
            ea.AddIfLacks("type", "checkbox");
            ea.AddIfLacks("id", id + "-awed");
            // When disabled, only the visible editor gets the disabled attribute; the outer field
            // gets the awe-disabled class.
            if (!cfg.Enabled) {
                ea.AddIfLacks("disabled", "disabled");
                cfg.HtmlAttrs.AddClass("awe-disabled");
            }
            at.AddIfLacks("type", "hidden");
            at.AddClass("awe-chk");
            // The hidden input defaults to "false" unless EmptyFalseVal is set or a value is
            // already present, so an unset box still posts a value.
            if (!cfg.EmptyFalseVal && !at.ContainsKey("value")) {
                at.AddIfLacks("value", "false");
            }
            var jb = new Jb("chk").
                    Adds("i", id).
                    AddBool("e", cfg.Enabled).
                    AddBool("efv", cfg.EmptyFalseVal).
                    F("md", cfg.Mod);
            // RenderDisp, when set, supplies the whole visible part in place of the default input
            // tag.
            var checkbox = cfg.RenderDisp != null ?
                cfg.RenderDisp(cfg) :
                string.Format("<input {0}/>", ea.DictToHtmlAttr());
            jb.Html = string.Format("<div {0}><input {1} {2}/><div class=\"awe-display\">{3}</div></div>",
                                    cfg.HtmlAttrs.DictToHtmlAttr(),
                                    at.DictToHtmlAttr(),
                                    ai.UnobsValid(),
                                    checkbox);
            return jb;
        }

        public string[] GetParts() {
            return MidRender().GetParts();
        }
    }
}
