/*
 * Renders a text or numeric editor as a wrapping div that holds a hidden input carrying the posted
 * value, a visible display input, and, when spinners are on, up and down buttons. The fluent
 * setters only store options in fields. Render and GetParts both call MidRender, which builds the
 * markup and a Jb "txt" settings object with the numeric options for client script. MidRender
 * writes to fields it also reads (min and editorHtmlAttributes) rather than to copies, so each
 * later render starts from the state the earlier one left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Omu.AwesomeMvc
{
    public class TextBox : AwesomeHelperBase, IAwesomeHelper<TextBox>, IPartRender<TextBox>
    {
        /// <summary>
        /// Metadata is read here, at construction, so it is already in place before any fluent
        /// setter or render runs.
        /// </summary>
        public TextBox(AweInfo aweInfo) : base(aweInfo)
        {
            this.ReadMetasAndSetContextPrefix(aweInfo);
        }

        /// <summary>
        /// Set by either Value or Svalue and passed with prefix to Util.InitAttributes, which
        /// decides the hidden input's value.
        /// </summary>
        private object value;
        private string prefix;
        private object htmlAttributes;
        private object inputHtmlAttributes;
        /// <summary>
        /// MidRender adds classes and attributes to this dictionary; EditorHtmlAttributes stores a
        /// copy of the one passed in.
        /// </summary>
        private IDictionary<string, string> editorHtmlAttributes = new Dictionary<string, string>();
        private string cssClass;

        private string placeholder;

        /// <summary>
        /// These numeric options are internal rather than private, so other types in the assembly
        /// can reach them; Numeric(Action) hands this instance to a NumericCfg.
        /// </summary>
        internal bool showSpinners;

        private bool syncScript;

        /// <summary>
        /// Written into the settings with the invariant culture, so a step of 0.5 is always sent as
        /// "0.5", whatever the current decimal separator.
        /// </summary>
        internal double step = 1;

        /// <summary>
        /// When null, decimals.ToString() gives an empty string, so the client receives an empty
        /// "dec" value.
        /// </summary>
        internal int? decimals;

        /// <summary>
        /// If min is still null and negatives are not allowed, MidRender sets it to 0, so by
        /// default the editor does not accept negative numbers.
        /// </summary>
        internal object min;

        internal bool allowNegative;

        internal object max;

        private bool numeric;

        private int? maxLength;

        private string formatFunc;

        internal bool readonlyInput;

        /// <summary>
        /// The dictionary overload of HtmlAttributes replaces these, and the object overload sets
        /// the object fields; InitAttributes receives both pairs.
        /// </summary>
        private IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        

        private IDictionary<string, object> inputDictHtmlAttributes = new Dictionary<string, object>();

        public TextBox MaxLength(int o)
        {
            maxLength = o;
            return this;
        }

        public TextBox FormatFunc(string o)
        {
            formatFunc = o;
            return this;
        }

        public TextBox Placeholder(string o)
        {
            placeholder = o;
            return this;
        }

        public TextBox HtmlAttributes(object fieldAttributes, object inputAttributes = null)
        {
            htmlAttributes = fieldAttributes;
            inputHtmlAttributes = inputAttributes;
            return this;
        }

        /// <summary>
        /// Passing no inputAttributes sets inputDictHtmlAttributes to null, replacing the empty
        /// default dictionary.
        /// </summary>
        public TextBox HtmlAttributes(IDictionary<string, object> fieldAttributes, IDictionary<string, object> inputAttributes = null)
        {
            dictHtmlAttributes = fieldAttributes;
            inputDictHtmlAttributes = inputAttributes;
            return this;
        }

        public TextBox EditorHtmlAttributes(IDictionary<string, string> o)
        {
            // A null argument throws from the Dictionary copy constructor.
            editorHtmlAttributes = new Dictionary<string, string>(o);
            return this;
        }

        public TextBox Value(object o)
        {
            value = o;
            return this;
        }

        public TextBox Svalue(string o)
        {
            value = o;
            return this;
        }

        public TextBox Prefix(string s)
        {
            prefix = s;
            return this;
        }

        public TextBox CssClass(string o)
        {
            cssClass = o;
            return this;
        }

        /// <summary>
        /// Sets both flags to the same value, so Numeric(false) also turns the spinners off.
        /// </summary>
        public TextBox Numeric(bool o = true)
        {
            showSpinners = o;
            numeric = o;
            return this;
        }

        public TextBox ReadonlyInput(bool o = true)
        {
            readonlyInput = o;
            return this;
        }

        /// <summary>
        /// Both flags are set before the callback runs, so setcfg can still change them, and
        /// whatever it chooses is kept.
        /// </summary>
        public TextBox Numeric(Action<NumericCfg> setcfg)
        {
            numeric = true;
            showSpinners = true;
            var cfg = new NumericCfg(this);
            cfg.ShowSpinners(showSpinners);
            setcfg.Invoke(cfg);
            return this;
        }

        internal override string Render()
        {
            // The syncScript flag, set by SyncScript, is passed on to Jb.Render.
            return MidRender().Render(syncScript);
        }

        private Jb MidRender()
        {
            // One separator is used both to rewrite the posted value and as "sep" in the settings,
            // so the server text and the client parsing agree.
            var sep = Autil.DecimalSeparator();

            if (min == null && allowNegative == false)
            {
                min = 0;
            }

            IDictionary<string, string> inAttr;
            IDictionary<string, string> uiAttr;
            // Yields inAttr for the hidden input and uiAttr for the wrapping div; code below reads
            // inAttr["id"], so that key must be present afterwards.
            Util.InitAttributes(ai, value, null, prefix, null, inputHtmlAttributes, inputDictHtmlAttributes, htmlAttributes, dictHtmlAttributes, "awe-txt-field", out inAttr, out uiAttr);

            // AddIfLacks lets a type attribute that the caller supplied win.
            inAttr.AddIfLacks("type", "hidden");

            if (showSpinners)
            {
                editorHtmlAttributes.AddClass("awe-hasSpinners");
            }

            if (inAttr.ContainsKey("value"))
            {
                if (numeric)
                {
                    // Both "." and "," become the current separator; with sep "," a value "3.5"
                    // becomes "3,5", and with sep "." "3,5" becomes "3.5".
                    inAttr["value"] = inAttr["value"].Replace(".", sep).Replace(",", sep);
                }
            }

            // The visible input's id is derived from the hidden one; an id "Price" gives
            // "Price-awed" unless the caller set an id.
            editorHtmlAttributes.AddIfLacks("id", inAttr["id"] + "-awed");
            editorHtmlAttributes.Phill("placeholder", placeholder);
            editorHtmlAttributes.AddIfLacks("type", "text");
            editorHtmlAttributes.AddIfLacks("size", "1");
            editorHtmlAttributes.Phill("maxlength", maxLength);
            editorHtmlAttributes.AddClass("awe-display");
            editorHtmlAttributes.AddClass("awe-txt");

            if (readonlyInput)
            {
                editorHtmlAttributes.AddIfLacks("readonly", "readonly");
            }

            if (numeric)
            {
                editorHtmlAttributes.AddIfLacks("autocomplete", "off");
            }

            if (cssClass != null)
            {
                editorHtmlAttributes.AddClass(cssClass);
            }

            // Keys the client reads: min is "0" after the default above, and a null max becomes an
            // empty string.
            var jb = new Jb("txt")
                .Adds("i", inAttr["id"])
                .AddBool("num", numeric)
                .AddBool("ss", showSpinners)
                .Add("stp", step.ToString(CultureInfo.InvariantCulture))
                .Adds("sep", sep)
                .Add("dec", decimals.ToString())
                .Add("max", (max ?? string.Empty).ToString())
                .Add("min", (min ?? string.Empty).ToString())
                .Add("ff", formatFunc);
            string spinh;
            if (showSpinners)
            {
                spinh = "<div class='awe-spincont'>" +
                        "<button type='button' tabindex='-1' class='awe-btn awe-spinbtn awe-spinup'><span class='awe-spinup-ico'></span></button>" +
                        "<button type='button' tabindex='-1' class='awe-btn awe-spinbtn awe-spindown'><span class='awe-spindown-ico'></span></button></div>";
            }
            else
            {
                spinh = string.Empty;
            }
            // The placeholders are not in index order: {0} is the wrapper, {1} and {2} the hidden
            // input and its validation attributes, {4} the visible input, and {3} the spinner
            // markup placed after both inputs.
            jb.Html = string.Format("<div {0}><input {1} {2}/><input {4}>{3}</div>", uiAttr.DictToHtmlAttr(), inAttr.DictToHtmlAttr(), ai.UnobsValid(), spinh, editorHtmlAttributes.DictToHtmlAttr());
            return jb;
        }

        /// <summary>
        /// Builds the markup again through MidRender rather than reusing an earlier render.
        /// </summary>
        public string[] GetParts()
        {
            return MidRender().GetParts();
        }

        public TextBox SyncScript()
        {
            syncScript = true;
            return this;
        }
    }
}
