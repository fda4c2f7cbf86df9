/*
 * Renders a text box as an outer field div that holds a hidden input carrying the bound value, a
 * visible editor input, optional spin buttons and an optional clear button. It returns these
 * through a Jb that also carries settings such as step, separator, limits and format function. The
 * chained setters only record state. MidRender reads that state, merges the attributes prepared by
 * Util.InitAttributes with the ones added here, and builds both the markup and the Jb. Render and
 * GetParts each call MidRender, and MidRender changes fields such as min and editorHtmlAttributes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.Mvc;

namespace Omu.AwesomeWebForms
{
    public class TextBox : AwesomeHelperBase
    {
        /// <summary>
        /// Attributes for the visible editor input, as opposed to the hidden input. MidRender adds
        /// to this dictionary directly.
        /// </summary>
        private IDictionary<string, string> editorHtmlAttributes = new Dictionary<string, string>();
        private IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        private IDictionary<string, object> inputDictHtmlAttributes = new Dictionary<string, object>();
        /// <summary>
        /// Written into the Jb with the invariant culture, so 0.5 is always sent as "0.5".
        /// </summary>
        internal double step = 1;
        private object value;
        private string prefix;
        private object htmlAttributes;
        private object inputHtmlAttributes;
        private string cssClass;
        private string placeholder;
        private bool syncScript;
        internal bool enabled = true;
        private bool numeric = false;
        private int? maxLength;
        private bool clearButton;
        private string formatFunc;
        internal bool showSpinners;
        internal int? decimals;
        internal object min;
        /// <summary>
        /// When this is false and no min was set, MidRender sets min to 0.
        /// </summary>
        internal bool allowNegative;
        internal bool noFocusOnSpin = false;
        internal object max;
        internal bool readonlyInput = false;
        internal bool bigSpinButtons = false;

        public TextBox(AweInfo aweInfo)
            : base(aweInfo)
        {
            // Runs when the helper is constructed, before any setter.
            this.ReadMetasAndSetContextPrefix(aweInfo);
        }

        public TextBox Enabled(bool o)
        {
            enabled = o;
            return this;
        }

        public TextBox MaxLength(int o)
        {
            maxLength = o;
            return this;
        }

        public TextBox ClearButton(bool o = true)
        {
            clearButton = o;
            return this;
        }

        public TextBox FormatFunc(String o)
        {
            formatFunc = o;
            return this;
        }

        public TextBox Placeholder(String o)
        {
            placeholder = o;
            return this;
        }

        public TextBox HtmlAttributes(Object fieldAttributes, Object inputAttributes = null)
        {
            htmlAttributes = fieldAttributes;
            inputHtmlAttributes = inputAttributes;
            return this;
        }

        public TextBox HtmlAttributes(IDictionary<string, object> fieldAttributes, IDictionary<string, object> inputAttributes = null)
        {
            dictHtmlAttributes = fieldAttributes;
            inputDictHtmlAttributes = inputAttributes;
            return this;
        }

        public TextBox EditorHtmlAttributes(IDictionary<string, string> o, Object objAttr = null)
        {
            // The dictionary is copied, so later changes to the caller's dictionary do not reach
            // the editor.
            if (o != null)
            {
                editorHtmlAttributes = new Dictionary<string, string>(o);
            }
            // When both arguments are given, the object's attributes replace the copied dictionary
            // instead of merging with it.
            if (objAttr != null)
            {
                editorHtmlAttributes = objAttr.GetHtmlAttributesDictionary();
            }
            return this;
        }

        public TextBox Value(Object o)
        {
            value = o;
            return this;
        }

        public TextBox Svalue(String o)
        {
            value = o;
            return this;
        }

        public TextBox Prefix(string s)
        {
            prefix = s;
            return this;
        }

        public TextBox CssClass(String o)
        {
            cssClass = o;
            return this;
        }

        /// <summary>
        /// Spinners follow numeric mode, so Numeric(false) shows none.
        /// </summary>
        public TextBox Numeric(bool o = true)
        {
            // Numeric mode and spinners are switched together here. Only the callback overload can
            // set them apart afterwards.
            showSpinners = o;
            numeric = o;
            return this;
        }

        public TextBox ReadonlyInput(bool o = true)
        {
            readonlyInput = o;
            return this;
        }

        public TextBox Numeric(Action<NumericCfg> setcfg)
        {
            numeric = true;
            showSpinners = true;
            // The config is bound to this TextBox and is told the current spinner flag first. The
            // callback runs last, so its choices override the defaults set above.
            var cfg = new NumericCfg(this);
            cfg.ShowSpinners(showSpinners);
            setcfg(cfg);
            return this;
        }

        /// <summary>
        /// Set-only members hide the base ones and forward to Prefix and Svalue.
        /// </summary>
        public new String Pref
        {
            set { Prefix(value); }
        }

        public new String Sval
        {
            set { Svalue(value); }
        }

        public new String Name
        {
            // Returns null when Awe is null.
            get { return Awe != null ? Awe.Prop : null; }
        }

        internal override String Render()
        {
            // The markup and the Jb come from MidRender. syncScript only affects how the Jb is
            // rendered.
            var jb = MidRender();
            return jb.Render(syncScript);
        }

        private Jb MidRender()
        {
            var decsep = Autil.DecimalSeparator();
            // This assigns the field itself, so the default minimum of 0 stays for later renders
            // as well.
            if (min == null && !allowNegative) min = 0;

            IDictionary<String, String> inAttr;
            IDictionary<String, String> uiAttr;
            // No cssClass is passed here, because this control applies cssClass to the editor
            // input further down, not to the field div.
            Util.InitAttributes(ai: ai, value: value, svalue: null, prefix: prefix, cssClass: null, inputHtmlAttributes: inputHtmlAttributes, inputDictHtmlAttributes: inputDictHtmlAttributes, htmlAttributes: htmlAttributes, dictHtmlAttributes: dictHtmlAttributes, fieldClass: "awe-txt-field", inAttr: out inAttr, uiAttr: out uiAttr);
            uiAttr.AddComposEdFieldClass();
            uiAttr.AddClass("o-txtf");
            if (bigSpinButtons)
            {
                uiAttr.AddClass("awe-bigSpin");
            }
            // The bound value travels in a hidden input unless the caller supplied a type.
            inAttr.AddIfLacks("type", "hidden");
            if (showSpinners)
            {
                editorHtmlAttributes.AddClass("awe-hasSpinners");
            }
            // In numeric mode both '.' and ',' become the culture separator. For example, "3.5"
            // with a ',' separator turns into "3,5".
            if (inAttr.ContainsKey("value") && numeric)
            {
                inAttr["value"] = inAttr["value"].Replace(".", decsep).Replace(",", decsep);
            }
            // The editor copies the value only when there is no format function. With a format
            // function the editor is left without a value attribute in the markup.
            if (formatFunc == null && inAttr.ContainsKey("value"))
            {
                editorHtmlAttributes["value"] = inAttr["value"];
            }
            // Unless the caller set an id, the editor id is the hidden input id plus "-awed", so
            // the two inputs can be paired.
            editorHtmlAttributes.AddIfLacks("id", inAttr["id"] + "-awed");
            editorHtmlAttributes.Phill("placeholder", placeholder);
            editorHtmlAttributes.AddIfLacks("type", "text");
            editorHtmlAttributes.AddIfLacks("size", "1");
            editorHtmlAttributes.Phill("maxlength", maxLength);
            editorHtmlAttributes.AddClass("awe-display");
            editorHtmlAttributes.AddClass("awe-txt");
            editorHtmlAttributes.AddClass("o-infoc");
            if (readonlyInput)
            {
                editorHtmlAttributes.AddIfLacks("readonly", "readonly");
            }
            if (!enabled)
            {
                editorHtmlAttributes.AddIfLacks("disabled", "disabled");
                uiAttr.AddClass("awe-disabled");
            }
            editorHtmlAttributes.AutocompleteOff();
            if (cssClass != null)
            {
                editorHtmlAttributes.AddClass(cssClass);
            }
            // Boolean flags go in only when they differ from false. A null decimals becomes ""
            // through Nullable ToString, and a null min or max becomes "".
            var jb = new Jb("txt").AddBool("num", numeric, false)
                .AddBool("ss", showSpinners, false)
                .Add("stp", step.ToString(CultureInfo.InvariantCulture))
                .Adds("sep", decsep)
                .AddBool("noFocusOnSpin", noFocusOnSpin, false)
                .Add("dec", decimals.ToString())
                .Add("max", (max ?? string.Empty).ToString())
                .Add("min", (min ?? string.Empty).ToString())
                .F("ff", formatFunc)
                ;
            // The Jb is tied to the hidden input's id and to the enabled state.
            Util.AddCommon(new ComPrms(jb) { id = inAttr["id"], enabled = enabled });
            string rightSpin = string.Empty;
            string leftSpin = string.Empty;

            if (showSpinners)
            {
                // Both spinner containers use the same disabled string, so the buttons follow the
                // Enabled setting.
                string disb = Util.GetDisbStr(enabled);
                // The right container holds increase and decrease. tabindex -1 keeps the spin
                // buttons out of keyboard tab order.
                rightSpin = "<div class=\"awe-spincont awe-rightSpin\">" + ("<button type=\"button\" tabindex=\"-1\" " + disb + " class=\"awe-btn awe-spinbtn awe-spinup\" aria-label=\"increase value\"><span class=\"awe-spinup-ico\">+</span></button>") + ("<button type=\"button\" tabindex=\"-1\" " + disb + " class=\"awe-btn awe-spinbtn awe-spindown\" aria-label=\"decrease value\"><span class=\"awe-spindown-ico\">-</span></button>") + "</div>";
                // The left container holds only a decrease button.
                leftSpin = "<div class=\"awe-spincont awe-leftSpin\">" + ("<button type=\"button\" tabindex=\"-1\" " + disb + " class=\"awe-btn awe-spinbtn awe-spindown\" aria-label=\"decrease value\"><span class=\"awe-spindown-ico\">-</span></button>") + "</div>";
            }
            var clearBtn = clearButton ? Util.GetClearButton(enabled) : string.Empty;
            // The placeholder order differs from the argument order. Inside elcont the layout is:
            // hidden input with validation attributes, left spinner, editor, right spinner, clear
            // button.
            jb.Html = String.Format("<div {0}>"
                                   + "<div class=\"awe-elcont\">"
                                   + "<input {1} {2}/>"
                                   + "{6}"
                                   + "<input {4}>{3}{5}"
                                   + "</div>"
                                   + "</div>",
                                   uiAttr.DictToHtmlAttr(),
                                   inAttr.DictToHtmlAttr(),
                                   ai.UnobsValid(true),
                                   rightSpin,
                                   editorHtmlAttributes.DictToHtmlAttr(),
                                   clearBtn,
                                   leftSpin);
            return jb;
        }

        public string[] GetParts()
        {
            // This builds a fresh Jb through MidRender, so every call repeats the field changes
            // that MidRender makes.
            return MidRender().GetParts();
        }

        public TextBox SyncScript()
        {
            // Only changes the argument that Render passes to Jb.Render.
            syncScript = true;
            return this;
        }
    }
}
