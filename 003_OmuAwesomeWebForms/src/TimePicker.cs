/*
 * Renders time pickers. TimePicker<T> builds a hidden input holding the time plus hour, minute
 * and, for 12-hour cultures, AM/PM selects. Its Render first calls InitAttributes, which resolves
 * the bound value into the value field, and then builds the option lists from the culture and the
 * minute step. TimePicker2 takes all of its settings from a TimePickerOpt and emits only a hidden
 * input and an empty display div, together with a Jb that carries the format. Its Opt must be set
 * before MidRender runs, because Opt is read without a null check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;

namespace Omu.AwesomeWebForms
{
    public class TimePicker<T> : AwesomeHelperBase
    {
        /// <summary>
        /// Filled by InitAttributes from the bound or set value. It is not set directly by any
        /// setter.
        /// </summary>
        private DateTime? value;
        /// <summary>
        /// The explicit value from Value. InitAttributes passes it to Autil.GetValue.
        /// </summary>
        private DateTime? setValue;
        private string prefix;
        private bool enabled = true;
        private readonly CultureInfo culture = Autil.CurrentCulture();
        internal object htmlAttributes, inputHtmlAttributes;
        private int minuteStep = 5;
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>(),
                                             inputDictHtmlAttributes = new Dictionary<string, object>();

        public TimePicker(AweInfo aweInfo)
            : base(aweInfo)
        {
            this.ReadMetasAndSetContextPrefix(ai);
        }

        public TimePicker<T> Value(DateTime o)
        {
            setValue = o;
            return this;
        }

        public TimePicker<T> Value(object o)
        {
            // Null clears the value and a boxed DateTime is accepted. Any other type throws
            // InvalidCastException.
            setValue = (DateTime?)o;
            return this;
        }

        public TimePicker<T> Prefix(string s)
        {
            prefix = s;
            return this;
        }

        public TimePicker<T> MinuteStep(int val)
        {
            // Zero or negative steps are ignored. The minute loop in Render adds the step until it
            // reaches 60, so a zero step would never end.
            if (val > 0)
                minuteStep = val;
            return this;
        }

        internal override String Render()
        {
            IDictionary<String, String> inAttr;
            IDictionary<String, String> uiAttr;
            // This must run first, because it sets value and the id read below.
            this.InitAttributes("awe-timepicker-field", out inAttr, out uiAttr);
            inAttr.AddIfLacks("type", "hidden");
            inAttr.AddDisabled(enabled);
            uiAttr.AddDisabled(enabled);

            // With no value the default DateTime is used, so the selects show 00:00, or 12:00 with
            // AM in 12-hour form.
            if (!value.HasValue) value = new DateTime();
            var time = value.Value;
            DateTimeFormatInfo formatInfo = culture.DateTimeFormat;
            // A lower-case h in the short time pattern means a 12-hour clock. For example, "h:mm
            // tt" gives true and "HH:mm" gives false.
            bool use12H = formatInfo.ShortTimePattern.Contains("h");

            string selectedHour;
            IEnumerable<String> hours;
            int minute = 0;
            var minuteSteps = new List<Int32>();

            // For a step of 5 this yields 0, 5, …, 55, twelve options. For a step of 7 it yields
            // 0, 7, …, 56.
            while (minute < 60)
            {
                minuteSteps.Add(minute);
                minute += minuteStep;
            }

            // D2 pads the minutes so that they compare equal to time.ToString("mm"), for example
            // "05".
            var minutes = minuteSteps.Select(o => o.ToString("D2"));
            var ampm = new[] { formatInfo.AMDesignator, formatInfo.PMDesignator };

            string amSelect = "",
                   selectedMinute = time.ToString("mm");

            if (use12H)
            {
                // "hh" gives 01–12, which matches the 1–12 range below, so midnight selects "12".
                selectedHour = time.ToString("hh");
                var selectedAmPm = time.ToString("tt");
                hours = Enumerable.Range(1, 12).Select(o => o.ToString("D2"));
                amSelect = "<select class='awe-apm awe-display'>" + RenderDropdown(ampm, selectedAmPm) + "</select>";
            }
            else
            {
                selectedHour = time.ToString("HH");
                hours = Enumerable.Range(0, 24).Select(o => o.ToString("D2"));
            }
            // The Jb carries the culture's time separator. Through String.Format, its ToString
            // output becomes the last part of the markup.
            var jb = new Jb("tmp").Adds("s", Autil.TimeSeparator(culture));
            Util.AddCommon(new ComPrms(jb) { id = inAttr["id"] });
            return String.Format(
                            "<div {4}>\r\n"
                            + "<input {3}>\r\n"
                            + "<select class='awe-hour awe-display'>{0}</select>"
                            + "<select class='awe-min awe-display'>{1}</select>{2}"
                            + "{5}"
                            + "</div>"
                            , RenderDropdown(hours, selectedHour)
                            , RenderDropdown(minutes, selectedMinute)
                            , amSelect
                            , inAttr.DictToHtmlAttr()
                            , uiAttr.DictToHtmlAttr()
                            , jb);
        }

        /// <summary>
        /// Builds option tags in list order and marks the one equal to selectedValue. When no entry
        /// matches, the selected value is put first as an extra option. For example, minute "13"
        /// with a step of 5 leads the list.
        /// </summary>
        private string RenderDropdown(IEnumerable<String> values, string selectedValue)
        {
            String html = "";
            bool found = false;
            var selected = "<option value=\"" + selectedValue + "\" selected=\"selected\">" + selectedValue + "</option>";
            foreach (var value in values)
                if (selectedValue == value)
                {
                    found = true;
                    html += selected;
                }
                else
                    html += "<option value=\"" + value + "\" >" + value + "</option>";
            if (!found)
                html = "<option value=\"" + selectedValue + "\" selected=\"selected\">" + selectedValue + "</option>" + html;
            return html;
        }

        internal void InitAttributes(String fieldClass, out IDictionary<String, String> inAttr, out IDictionary<String, String> uiAttr)
        {
            string fullName = Util.FullName(ai);
            inAttr = inputHtmlAttributes.GetHtmlAttributesDictionary(inputDictHtmlAttributes);
            // Keeps a name supplied by the caller, and the name that ends up in effect is the one
            // used for the id and the value lookup.
            fullName = inAttr.AddIfLacks("name", fullName);
            inAttr.AddIfLacks("id", ai.GetId(fullName, prefix));
            // A Web Forms control's posted value is a string, read as DatePicker reads it.
            var dataVal = Autil.GetValue(ai, fullName, setValue);
            // A string from the lookup is parsed. When parsing fails, TryParse leaves
            // DateTime.MinValue, so the time becomes 00:00 rather than empty.
            if (dataVal is string)
            {
                DateTime parsed;
                DateTime.TryParse((string)dataVal, out parsed);
                dataVal = parsed;
            }
            // A null lookup result stays null, and in that case no value attribute is written.
            value = (DateTime?)dataVal;
            if (value.HasValue)
            {
                DateTime time = value.Value;
                // The hidden input's value uses the culture's short time pattern.
                inAttr.AddIfLacks("value", time.ToString(culture.DateTimeFormat.ShortTimePattern));
            }
            uiAttr = htmlAttributes.GetHtmlAttributesDictionary(dictHtmlAttributes);
            // An invalid field gets input-validation-error on the outer div. The fieldClass is
            // then merged in after it.
            if (!Autil.IsValidField(ai, inAttr["name"]))
            {
                uiAttr.AddClass("input-validation-error");
            }
            uiAttr.AddOrMergeVal("class", fieldClass);
            uiAttr.AddFieldClasses();
        }

        public TimePicker<T> HtmlAttributes(object fieldAttr, object inputAttr = null)
        {
            htmlAttributes = fieldAttr;
            inputHtmlAttributes = inputAttr;
            return this;
        }

        public TimePicker<T> HtmlAttributes(IDictionary<string, object> fieldAttr, IDictionary<string, object> inputAttr = null)
        {
            dictHtmlAttributes = fieldAttr;
            inputDictHtmlAttributes = inputAttr;
            return this;
        }

        public TimePicker<T> Enabled(bool o)
        {
            enabled = o;
            return this;
        }
    }

    public class TimePicker2 : AwesomeHelperBase, IPartRenderBase, IAweValHelper, IAwePrefHelper, IAweBaseHelper
    {
        public TimePicker2(AweInfo aweInfo)
            : base(aweInfo)
        {
            this.ReadMetasAndSetContextPrefix(aweInfo);
        }

        public TimePickerOpt Opt { get; set; }

        /// <summary>
        /// Pref and Sval create an empty Opt when none exists, so either can be set before Opt is
        /// assigned.
        /// </summary>
        public new String Pref
        {
            set { if (Opt == null) Opt = new TimePickerOpt { }; Opt.Prefix = value; }
        }
        public new String Sval
        {
            set { if (Opt == null) Opt = new TimePickerOpt { }; Opt.Svalue = value; }
        }
        public new String Name
        {
            get { return Opt != null ? Opt.Name : null; }
        }

        public string[] GetParts()
        {
            return MidRender().GetParts();
        }

        internal Jb MidRender()
        {
            // The format string sent to the Jb depends on ShowSeconds.
            string format = Autil.CurrentTimeFormat(Opt.ShowSeconds);

            // This writes the name into the shared AweInfo before the attributes are built, so
            // InitAttributes works from Opt.Name.
            ai.Prop = Opt.Name;

            IDictionary<String, String> inAttr;
            IDictionary<String, String> uiAttr;

            // A DateTime is rendered as a long time string when seconds are shown and as a short
            // time string otherwise. Both use the current culture. Any other value goes through
            // ToNStr.
            Func<Object, String> formatValue = (object val) =>
            {
                if (val is DateTime)
                {
                    DateTime t = (DateTime)val;
                    if (Opt.ShowSeconds)
                    {
                        return t.ToLongTimeString();
                    }
                    return t.ToShortTimeString();
                }
                return val.ToNStr();
            };

            // Enabled defaults to true when Opt.Enabled is null. The value, svalue, prefix and
            // attributes all come from Opt.
            Util.InitAttributes(ai: ai, value: Opt.Value, svalue: Opt.Svalue, prefix: Opt.Prefix, cssClass: Opt.CssClass, inputHtmlAttributes: Opt.InputAttr, inputDictHtmlAttributes: null, htmlAttributes: Opt.FieldAttr, dictHtmlAttributes: null, fieldClass: null, inAttr: out inAttr, uiAttr: out uiAttr, isEnabled: Opt.Enabled ?? true, valueRenderer: formatValue);
            inAttr.AddIfLacks("type", "hidden");
            // The raw Opt.Enabled is passed on, so a null value reaches AddEnabled unchanged.
            var jb = new Jb("timePicker")
                                      .AddBool("clearBtn", Opt.ClearBtn)
                                      .AddEnabled(Opt.Enabled)
                                      .AddBool("showSeconds", Opt.ShowSeconds, false)
                                      .Adds("format", format)
                                      ;
            Util.AddCommon(new ComPrms(jb) { enabled = Opt.Enabled, id = inAttr["id"], type = "timePicker" });
            // The hidden input carries the value and the validation attributes. The display div is
            // left empty in the markup.
            jb.Html = String.Format("<div {0} ><input {1} {2} /><div class='awe-display'></div></div>", uiAttr.DictToHtmlAttr(), inAttr.DictToHtmlAttr(), ai.UnobsValid(true));
            return jb;
        }

        internal override String Render()
        {
            // SyncScript is read from Opt, so this overload also needs Opt to be set.
            return MidRender().Render(Opt.SyncScript);
        }
    }
}
