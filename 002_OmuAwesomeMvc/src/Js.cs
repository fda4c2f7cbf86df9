using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Omu.AwesomeMvc
{
    public class TextBox : AwesomeHelperBase, IAwesomeHelper<TextBox>, IPartRender<TextBox>
    {
        public TextBox(AweInfo aweInfo) : base(aweInfo)
        {
            this.ReadMetasAndSetContextPrefix(aweInfo);
        }

        private object value;
        private string prefix;
        private object htmlAttributes;
        private object inputHtmlAttributes;
        /// <summary>
        /// MidRender adds classes and attributes to this dictionary, so a dictionary passed to
        /// EditorHtmlAttributes is changed in place.
        /// </summary>
        private IDictionary<string, string> editorHtmlAttributes = new Dictionary<string, string>();
        private string cssClass;

        private string placeholder;

        internal bool showSpinners;

        private bool syncScript;

        internal double step = 1;

        internal int? decimals;

        internal object min;

        internal bool allowNegative;

        internal object max;

        private bool numeric;

        private int? maxLength;

        private string formatFunc;

        internal bool readonlyInput;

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

        public TextBox HtmlAttributes(IDictionary<string, object> fieldAttributes, IDictionary<string, object> inputAttributes = null)
        {
            dictHtmlAttributes = fieldAttributes;
            inputDictHtmlAttributes = inputAttributes;
            return this;
        }

        public TextBox EditorHtmlAttributes(IDictionary<string, string> o)
        {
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

        public TextBox Numeric(Action<NumericCfg> setcfg)
        {
            numeric = true;
            showSpinners = true;
            var cfg = new NumericCfg(this);
            // numeric and showSpinners are set before the callback runs, so anything the callback
            // sets overrides these defaults.
            cfg.ShowSpinners(showSpinners);
            setcfg.Invoke(cfg);
            return this;
        }

        internal override string Render()
        {
            return MidRender().Render(syncScript);
        }

        private Jb MidRender()
        {
            var sep = Autil.DecimalSeparator();

            // A numeric box with neither Min nor allowNegative set gets a floor of 0, and the
            // field keeps it for later renders. The floor is sent to the script even when the box
            // is not numeric.
            if (min == null && allowNegative == false)
            {
                min = 0;
            }

            IDictionary<string, string> properties;
            IDictionary<string, string> htmlAttributes;
            Util.InitAttributes(ai, value, null, prefix, null, inputHtmlAttributes, inputDictHtmlAttributes, this.htmlAttributes, dictHtmlAttributes, "awe-txt-field", out properties, out htmlAttributes);

            // The input carrying the posted value is hidden, and the user types into the editor
            // input built from editorHtmlAttributes.
            properties.AddIfLacks("type", "hidden");

            if (showSpinners)
            {
                this.editorHtmlAttributes.AddClass("awe-hasSpinners");
            }

            if (properties.ContainsKey("value"))
            {
                if (numeric)
                {
                    // Both '.' and ',' become the current culture's separator, so "2.5" renders as
                    // "2,5" where the separator is ','. This needs InitAttributes to have filled
                    // "value" first.
                    properties["value"] = properties["value"].Replace(".", sep).Replace(",", sep);
                }
            }

            // Must follow InitAttributes, which fills "id": a hidden input "Price" gets the
            // visible editor "Price-awed". AddIfLacks keeps a caller-given id, type or size.
            this.editorHtmlAttributes.AddIfLacks("id", properties["id"] + "-awed");
            this.editorHtmlAttributes.Phill("placeholder", placeholder);
            this.editorHtmlAttributes.AddIfLacks("type", "text");
            this.editorHtmlAttributes.AddIfLacks("size", "1");
            this.editorHtmlAttributes.Phill("maxlength", maxLength);
            this.editorHtmlAttributes.AddClass("awe-display");
            this.editorHtmlAttributes.AddClass("awe-txt");

            if (readonlyInput)
            {
                this.editorHtmlAttributes.AddIfLacks("readonly", "readonly");
            }

            if (numeric)
            {
                this.editorHtmlAttributes.AddIfLacks("autocomplete", "off");
            }

            if (cssClass != null)
            {
                this.editorHtmlAttributes.AddClass(cssClass);
            }

            // Step uses the invariant culture so 0.5 reaches the script as "0.5" in any culture.
            // The culture separator goes separately as "sep". A null decimals, min or max is sent
            // as an empty string.
            var o = new Jb("txt")
                .Adds("i", properties["id"])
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
                // tabindex -1 keeps the spin buttons out of the tab order, and type='button' stops
                // them submitting the form.
                spinh = "<div class='awe-spincont'>" +
                        "<button type='button' tabindex='-1' class='awe-btn awe-spinbtn awe-spinup'><span class='awe-spinup-ico'></span></button>" +
                        "<button type='button' tabindex='-1' class='awe-btn awe-spinbtn awe-spindown'><span class='awe-spindown-ico'></span></button></div>";
            }
            else
            {
                spinh = string.Empty;
            }
            // {1} is the hidden value input with validation attributes {2}, {4} the visible
            // editor, and {3} the spin buttons, all inside the field wrapper {0}.
            o.Html = string.Format("<div {0}><input {1} {2}/><input {4}>{3}</div>", htmlAttributes.DictToHtmlAttr(), properties.DictToHtmlAttr(), ai.UnobsValid(), spinh, editorHtmlAttributes.DictToHtmlAttr());
            return o;
        }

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

    public class TimePicker<T> : AwesomeHelperBase
    {
        DateTime? value;
        DateTime? setValue;
        string prefix;
        internal object htmlAttributes;
        internal object inputHtmlAttributes;
        private readonly CultureInfo culture = Autil.CurrentCulture();
        private int minuteStep = 5;
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        internal IDictionary<string, object> inputDictHtmlAttributes = new Dictionary<string, object>();

        public TimePicker(AweInfo aweInfo) : base(aweInfo)
        {
            this.ReadMetasAndSetContextPrefix(ai);
        }

        public TimePicker<T> Value(DateTime o)
        {
            setValue = o;
            return this;
        }

        public TimePicker<T> Prefix(string s)
        {
            prefix = s;
            return this;
        }

        /// <summary>
        /// Must be positive, since the minute loop in Render only ends once its counter reaches 60.
        /// </summary>
        public TimePicker<T> MinuteStep(int o)
        {
            minuteStep = o;
            return this;
        }

        internal override string Render()
        {
            IDictionary<string, string> properties;
            IDictionary<string, string> htmlAttributes;
            InitAttributes("awe-timepicker-field", out properties, out htmlAttributes);
            properties.AddIfLacks("type", "hidden");

            // InitAttributes runs first, so with no value the hidden input gets no value attribute
            // while the lists show midnight (00, or 12 with the AM designator in 12-hour form).
            if (!value.HasValue)
            {
                value = new DateTime();
            }
            var dt = value.Value;

            var clcInfo = culture.DateTimeFormat;

            // A lowercase 'h' in the short time pattern means 12-hour. "h:mm tt" gives hours 01-12
            // plus an AM/PM list, and "HH:mm" gives 00-23 with no AM/PM list.
            var use12H = clcInfo.ShortTimePattern.Contains("h");

            var hour = "";
            var minutes = dt.ToString("mm");
            var am = "";

            IEnumerable<string> hourValues;

            if (use12H)
            {
                hour = dt.ToString("hh");
                am = dt.ToString("tt");
                hourValues = Enumerable.Range(1, 12).Select(o => o.ToString("D2"));
            }
            else
            {
                hour = dt.ToString("HH");
                hourValues = Enumerable.Range(0, 24).Select(o => o.ToString("D2"));
            }

            // Minutes start at 0 and grow by minuteStep while below 60. A step of 5 gives 00 to 55
            // (12 entries), and a step of 7 gives 00, 07 … 56.
            var minuteValues = new List<int>();
            var j = 0;
            while (j < 60)
            {
                minuteValues.Add(j);
                j += minuteStep;
            }

            var f = minuteValues.Select(o => o.ToString("D2"));

            var ampm = new[] {clcInfo.AMDesignator, clcInfo.PMDesignator};

            var amSelect = "";

            if (use12H)
            {
                amSelect = @"<select class='awe-apm awe-display'>" + RenderDropdown(ampm, am) + @"</select>";
            }

            var jb = new Jb("tmp")
                .Adds("i", properties["id"])
                .Adds("s", culture.TimeSeparator());

            var s = string.Format("<div {4}>\r\n<input {3}>\r\n<select class='awe-hour awe-display'>{0}</select><select class='awe-min awe-display'>{1}</select>{2}{5}</div>",
                RenderDropdown(hourValues, hour),
                RenderDropdown(f, minutes),
                amSelect, properties.DictToHtmlAttr(), htmlAttributes.DictToHtmlAttr(), jb);
            return s;
        }

        private string RenderDropdown(IEnumerable<string> values, string selectedValue)
        {
            string r = "";
            var found = false;
            // A selected value missing from the list is prepended as the first, selected option,
            // so 10:07 with step 5 still shows "07".
            var v = $"<option value=\"{selectedValue}\" selected=\"selected\">{selectedValue}</option>";
            foreach (var s in values)
            {
                if (selectedValue == s)
                {
                    found = true;
                    r += v;
                }
                else
                {
                    r += "<option value=\"" + s + "\" >" + s + "</option>";
                }
            }

            if (!found)
            {
                r = "<option value=\"" + selectedValue + "\" selected=\"selected\">" + selectedValue + "</option>" + r;
            }

            return r;
        }

        internal void InitAttributes(string fieldClass, out IDictionary<string, string> inAttr, out IDictionary<string, string> uiAttr)
        {
            var name = ai.FullName();

            inAttr = inputHtmlAttributes.GetHtmlAttributesDictionary(inputDictHtmlAttributes);
            name = inAttr.AddIfLacks("name", name);
            inAttr.AddIfLacks("id", ai.GetId(name, prefix));

            // The cast needs ai.GetValue to return null or a DateTime, because any other boxed
            // type throws InvalidCastException. setValue is only the fallback, and value is
            // overwritten on every render.
            value = (DateTime?) ai.GetValue(name, setValue);

            if (value.HasValue)
            {
                var mydt = value.Value;
                // The hidden value uses the culture's short time pattern, matching the separator
                // sent to the script as "s".
                inAttr.AddIfLacks("value", mydt.ToString(culture.DateTimeFormat.ShortTimePattern));
            }

            uiAttr = htmlAttributes.GetHtmlAttributesDictionary(dictHtmlAttributes);

            // The error class goes on the wrapper, not the hidden input. The check uses the
            // effective name, which may be caller-given.
            if (!ai.IsValidField(inAttr["name"]))
            {
                uiAttr.AddClass("input-validation-error");
            }


            uiAttr.AddOrMergeVal("class", fieldClass);
            uiAttr.AddOrMergeVal("class", "awe-field");
        }

        public TimePicker<T> HtmlAttributes(object o, object oo = null)
        {
            htmlAttributes = o;
            inputHtmlAttributes = oo;
            return this;
        }

        public TimePicker<T> HtmlAttributes(IDictionary<string, object> o, IDictionary<string, object> oo = null)
        {
            dictHtmlAttributes = o;
            inputDictHtmlAttributes = oo;
            return this;
        }
    }
}
