/*
 * Renders a time editor as a div with a hidden input, hour and minute selects and, in 12-hour
 * cultures, an AM/PM select, followed by a Jb "tmp" settings object carrying the input id and the
 * time separator. Render calls InitAttributes first, and InitAttributes sets value from
 * ai.GetValue, using what Value stored as setValue, then fills the hidden input's value. Render
 * falls back to midnight when no value came back. The culture is captured when the helper is
 * created, and its short time pattern decides between 12- and 24-hour lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Omu.AwesomeMvc
{
    public class TimePicker<T> : AwesomeHelperBase
    {
        DateTime? value;
        /// <summary>
        /// Holds what Value() was given; it is not rendered directly but passed to ai.GetValue,
        /// whose result lands in value.
        /// </summary>
        DateTime? setValue;
        string prefix;
        internal object htmlAttributes;
        internal object inputHtmlAttributes;
        private readonly CultureInfo culture = Autil.CurrentCulture();
        /// <summary>
        /// The minute list runs from 0 in steps below 60: 5 gives 00 through 55, twelve options,
        /// and 15 gives 00, 15, 30, 45.
        /// </summary>
        private int minuteStep = 5;
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        internal IDictionary<string, object> inputDictHtmlAttributes = new Dictionary<string, object>();

        public TimePicker(AweInfo aweInfo) : base(aweInfo)
        {
            // Uses the ai field set by the base constructor, which has already run at this point.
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

        public TimePicker<T> MinuteStep(int o)
        {
            minuteStep = o;
            return this;
        }

        internal override string Render()
        {
            IDictionary<string, string> inAttr;
            IDictionary<string, string> uiAttr;
            // Has to run before the value check below, because InitAttributes is what assigns
            // value.
            InitAttributes("awe-timepicker-field", out inAttr, out uiAttr);
            inAttr.AddIfLacks("type", "hidden");

            if (!value.HasValue)
            {
                // new DateTime() is 00:00, so in 12-hour mode the hour shows "12" with the AM
                // designator.
                value = new DateTime();
            }
            var dt = value.Value;

            var formatInfo = culture.DateTimeFormat;

            // Contains is case-sensitive, so a pattern such as "h:mm tt" picks 12-hour mode, and
            // "HH:mm" picks 24-hour mode.
            var use12H = formatInfo.ShortTimePattern.Contains("h");

            var hour = "";
            // The real minute is kept even when it is off the step list; "07" with a step of 5 is
            // still shown, because RenderDropdown prepends it.
            var minutes = dt.ToString("mm");
            var am = "";

            IEnumerable<string> hourValues;

            if (use12H)
            {
                hour = dt.ToString("hh");
                am = dt.ToString("tt");
                // 12-hour lists run 01 through 12 and 24-hour lists 00 through 23, both two-digit,
                // to match the "hh" and "HH" strings they are compared with.
                hourValues = Enumerable.Range(1, 12).Select(o => o.ToString("D2"));
            }
            else
            {
                hour = dt.ToString("HH");
                hourValues = Enumerable.Range(0, 24).Select(o => o.ToString("D2"));
            }

            var minuteValues = new List<int>();
            var minute = 0;
            while (minute < 60)
            {
                minuteValues.Add(minute);
                minute += minuteStep;
            }

            var minuteTexts = minuteValues.Select(o => o.ToString("D2"));

            var ampm = new[] {formatInfo.AMDesignator, formatInfo.PMDesignator};

            var amSelect = "";

            if (use12H)
            {
                amSelect = @"<select class='awe-apm awe-display'>" + RenderDropdown(ampm, am) + @"</select>";
            }

            var jb = new Jb("tmp")
                .Adds("i", inAttr["id"])
                .Adds("s", culture.TimeSeparator());

            // {3} and {4} are the hidden input and wrapper attributes; jb goes in as {5}, which
            // string.Format writes through its ToString.
            var s = string.Format("<div {4}>\r\n<input {3}>\r\n<select class='awe-hour awe-display'>{0}</select><select class='awe-min awe-display'>{1}</select>{2}{5}</div>",
                RenderDropdown(hourValues, hour),
                RenderDropdown(minuteTexts, minutes),
                amSelect, inAttr.DictToHtmlAttr(), uiAttr.DictToHtmlAttr(), jb);
            return s;
        }

        /// <summary>
        /// Emits one option for each value and marks the matching one selected; when no value
        /// matches, a selected option for selectedValue is put first, so "07" ahead of 00..55 still
        /// shows the actual time.
        /// </summary>
        private string RenderDropdown(IEnumerable<string> values, string selectedValue)
        {
            string r = "";
            var found = false;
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
            // The default name comes from ai.FullName; the name returned by AddIfLacks is the one
            // used for the id and the value lookup.
            var name = ai.FullName();

            inAttr = inputHtmlAttributes.GetHtmlAttributesDictionary(inputDictHtmlAttributes);
            name = inAttr.AddIfLacks("name", name);
            inAttr.AddIfLacks("id", ai.GetId(name, prefix));

            value = (DateTime?) ai.GetValue(name, setValue);

            if (value.HasValue)
            {
                var time = value.Value;
                // Formatted with the culture's short time pattern, for example "2:30 PM" under
                // "h:mm tt"; a value attribute that the caller supplied wins.
                inAttr.AddIfLacks("value", time.ToString(culture.DateTimeFormat.ShortTimePattern));
            }

            uiAttr = htmlAttributes.GetHtmlAttributesDictionary(dictHtmlAttributes);

            // A field that fails validation gets the error class on the wrapper, not on the hidden
            // input.
            if (!ai.IsValidField(inAttr["name"]))
            {
                uiAttr.AddClass("input-validation-error");
            }


            // Merged in after the caller's attributes, so classes the caller gave are kept
            // alongside these.
            uiAttr.AddOrMergeVal("class", fieldClass);
            uiAttr.AddOrMergeVal("class", "awe-field");
        }

        public TimePicker<T> HtmlAttributes(object o, object oo = null)
        {
            htmlAttributes = o;
            inputHtmlAttributes = oo;
            return this;
        }

        /// <summary>
        /// Passing no second argument sets inputDictHtmlAttributes to null, replacing the empty
        /// default.
        /// </summary>
        public TimePicker<T> HtmlAttributes(IDictionary<string, object> o, IDictionary<string, object> oo = null)
        {
            dictHtmlAttributes = o;
            inputDictHtmlAttributes = oo;
            return this;
        }
    }
}
