using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using System.Web.Script.Serialization;

namespace Omu.AwesomeWebForms
{
    /// <summary>
    /// Renders a checkbox field as a hidden value input plus a display part, along with a Jb script
    /// builder for client setup. The constructor reads property metadata into the shared
    /// CheckboxCfg and then applies the global Settings.CheckboxModFunc. Fluent setters only change
    /// that cfg. MidRender then resolves the look: with neither Mod nor RenderDisp set it installs
    /// the default styled display through Ochk. Because MidRender writes its attributes into cfg,
    /// both Render and GetParts share that state.
    /// </summary>
    public class CheckBox : AwesomeHelperBase, IValueHelper<CheckBox>, IPartRender<CheckBox>
    {
        public CheckBox(AweInfo aweInfo) : base(aweInfo)
        {
            Extensions.ReadPropMetasAndSetContextPrefix(cfg, aweInfo);

            if (Settings.CheckboxModFunc != null)
                Settings.CheckboxModFunc(this);
        }

        /// <summary>
        /// Only a boxed bool true or the exact string "true" counts as checked. For example, "True"
        /// and 1 both give an empty class.
        /// </summary>
        string GetChkedClass(object cfgVal)
        {
            var chk = false;
            if (cfgVal != null)
            {
                var t = cfgVal.GetType();
                if ( t == typeof(bool)) {
                    chk = (bool)cfgVal;
                } else if (t == typeof(string) && (string)cfgVal == "true") {
                    chk = true;
                }
            }
            if (! chk) return string.Empty;
            return "o-chked";
        }

        CheckBox Ochk(CheckBox chk)
        {
            // The display function runs inside MidRender after editor attrs are filled, so its
            // input already has type checkbox and the -awed id. The disabled state drops tabindex.
            Func<CheckboxCfg, string> render = cfg =>
            {
                var attrs = "tabindex=\"0\"";
                var chkClass = GetChkedClass(cfg.Value);
                if (!cfg.Enabled)
                {
                    attrs = "";
                }
            
                var inp = "<input "+AweHelperUtil.DictToHtmlAttr(cfg.EditorAttrs)+Util.HiddenAttrOrClassHid()+" />";
                return "<div class=\"o-chk "+chkClass+"\"><div class=\"o-chkc\"><div "+attrs+" class=\"o-chkico\"></div></div></div>"+inp;
            };
            chk.HtmlAttributes(new { @class = "o-chk-field" }, null);
            chk.RenderDisp(render);
            // Sets the Mod on this instance; MidRender only calls Ochk with this.
            Mod("awem.ochk");
            return chk;
        }

        public string Pref { set { Prefix(value); } }

        public string Sval { set { Svalue(value); } }

        /// <summary>
        /// Null when no AweInfo is attached.
        /// </summary>
        public String Name { get { return Awe != null ? Awe.Prop : null; } }

        readonly CheckboxCfg cfg = new CheckboxCfg();

        public CheckBox Tag(object o)
        {
            cfg.Tag = o;
            return this;
        }

        public CheckBox EditorAttr(string name, object val)
        {
            // Dictionary Add throws on a name that is already present.
            cfg.EditorAttrs.Add(name, val.ToNStr());
            return this;
        }

        public CheckBox HtmlAttributes(object fieldAttributes, object inputAttributes = null)
        {
            cfg.InputHtmlAttrs = cfg.InputHtmlAttrs.Merge(AweHelperUtil.GetAttrDictFromObj(inputAttributes));
            cfg.HtmlAttrs = cfg.HtmlAttrs.Merge(AweHelperUtil.GetAttrDictFromObj(fieldAttributes));
            return this;
        }

        public CheckBox HtmlAttributes(IDictionary<string, object> fieldAttributes, IDictionary<string, object> inputAttributes = null)
        {
            cfg.InputHtmlAttrs = cfg.InputHtmlAttrs.Merge(inputAttributes);
            cfg.HtmlAttrs = cfg.HtmlAttrs.Merge(fieldAttributes);
            return this;
        }

        public CheckBox Value(bool o)
        {
            cfg.Value = o;
            return this;
        }

        public CheckBox Value(object val)
        {
            // Unboxing throws for null or for any non-bool value.
            Value((bool)val);
            return this;
        }

        public CheckBox Svalue(string o)
        {
            cfg.Svalue = o;
            return this;
        }

        public CheckBox SyncScript()
        {
            cfg.SyncScript = true;
            return this;
        }

        public CheckBox EmptyFalseVal()
        {
            cfg.EmptyFalseVal = true;
            return this;
        }

        public CheckBox Enabled(bool o = true)
        {
            cfg.Enabled = o;
            return this;
        }

        public CheckBox Prefix(string s)
        {
            cfg.Prefix = s;
            return this;
        }

        public CheckBox CssClass(string o)
        {
            cfg.InputHtmlAttrs.AddClass(o);
            return this;
        }

        public CheckBox Mod(string o)
        {
            cfg.Mod = o;
            return this;
        }

        public CheckBox RenderDisp(Func<CheckboxCfg, string> o)
        {
            cfg.RenderDisp = o;
            return this;
        }

        internal override string Render()
        {
            // SyncScript is passed so that the builder's Render can output the script differently
            // when it is set.
            return MidRender().Render(cfg.SyncScript);
        }

        Jb MidRender()
        {
            // The default display must be installed before the attributes and the Jb are built,
            // because the md entry reads cfg.Mod.
            if (cfg.Mod == null && cfg.RenderDisp == null)
            {
                Ochk(this);
            }

            Util.InitAttributes2(ai, cfg, "awe-chk-field", true, null);

            var inputAttrs = cfg.InputHtmlAttrs;
            // The id is read after InitAttributes2 has run on cfg; the editor then gets the
            // derived id, e.g. "Agree" becomes "Agree-awed".
            var id = inputAttrs["id"];

            var editorAttrs = cfg.EditorAttrs;
            editorAttrs.AddIfLacks("type", "checkbox");
            editorAttrs.AddIfLacks("id", id + "-awed");
            editorAttrs.AutocompleteOff();

            if (!cfg.Enabled)
            {
                // The attributes live in cfg, so a second render finds disabled already set.
                editorAttrs.AddIfLacks("disabled", "disabled");
                cfg.HtmlAttrs.AddClass("awe-disabled");

            }

            inputAttrs.AddIfLacks("type", "hidden");
            inputAttrs.AddClass("awe-chk");
            inputAttrs.AutocompleteOff();
            // The hidden input posts "false" by default, unless EmptyFalseVal is set or the caller
            // gave a value.
            if (!cfg.EmptyFalseVal && !inputAttrs.ContainsKey("value"))
            {
                inputAttrs.AddIfLacks("value", "false");
            }

            // AddBool receives false as its last argument, and cfg.EmptyFalseVal is passed as the
            // value.
            var jb =
                new Jb("chk").AddBool("efv", cfg.EmptyFalseVal, false)
                .Add("tag", cfg.Tag.ToJson())
                .F("md", cfg.Mod);

            Util.AddCommon(new ComPrms(jb)
            {
                id = id,
                enabled = cfg.Enabled
            });

            // A custom RenderDisp replaces the plain checkbox input inside the awe-display div.
            var checkbox = cfg.RenderDisp != null ?
                cfg.RenderDisp(cfg) :
                "<input {0}/>".Fmt(editorAttrs.DictToHtmlAttr());

            jb.Html = "<div {0}><input {1} {2}/><div class=\"awe-display\">{3}</div></div>".Fmt(cfg.HtmlAttrs.DictToHtmlAttr(), inputAttrs.DictToHtmlAttr(), Extensions.UnobsValid(ai, true),
                checkbox);

            return jb;
        }

        /// <summary>
        /// Builds the same markup and script as Render, returned as separate parts.
        /// </summary>
        public string[] GetParts()
        {
            return MidRender().GetParts();
        }
    }
}
