/*
 * Builds a date picker: a text or hidden input inside a wrapper div, with a popup button or an
 * inline calendar and an optional clear button. The constructor reads Settings.DatePicker defaults
 * and then metadata, so chained calls override both. MidRender sets a date format if none was
 * given, gets the input and wrapper attributes from InitAttributes, adds classes and flags, and
 * wraps the calendar options in a Jb named "dtp". Render and GetParts both go through MidRender.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public class DatePicker<TModel> : AwesomeHelperBase, IAwesomeHelper<DatePicker<TModel>>, IPartRender<DatePicker<TModel>> {
        private string cssClass;
        private string prefix;
        private bool readonlyInput;
        private DateTime? value;
        private string svalue;
        private string dateFormat;
        private bool inlineCalendar;
        private bool hideInput;
        private bool clearButton;
        private bool changeMonth;
        private bool changeYear;
        internal object htmlAttributes;
        internal object inputHtmlAttributes;
        /// <summary>
        /// These start empty, but the dictionary overload of HtmlAttributes replaces them, and its
        /// second argument defaults to null.
        /// </summary>
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        internal IDictionary<string, object> inputDictHtmlAttributes = new Dictionary<string, object>();

        private string placeholder;
        private DateTime? minDate;
        private DateTime? maxDate;
        private DateTime? defaultDate;
        private bool? isRtl;
        private string yearRange;
        private bool isEnabled = true;
        private string showOn;
        private int? numberOfMonths;
        private bool syncScript;

        public DatePicker(AweInfo aweInfo) : base(aweInfo) {
            Extensions.ReadSettings(this, typeof(Settings.DatePicker));
            Extensions.ReadMetasAndSetContextPrefix(this, aweInfo);
        }

        /// <summary>
        /// Disabling only adds awe-disabled to the wrapper; no disabled attribute goes on the
        /// input, and the flag is not sent in the Jb.
        /// </summary>
        public DatePicker<TModel> Enabled(bool o) {
            isEnabled = o;
            return this;
        }

        public DatePicker<TModel> NumberOfMonths(int o) {
            numberOfMonths = o;
            return this;
        }

        public DatePicker<TModel> ShowOn(string o) {
            showOn = o;
            return this;
        }

        public DatePicker<TModel> YearRange(string o) {
            yearRange = o;
            return this;
        }

        public DatePicker<TModel> ReadonlyInput(bool o = true) {
            readonlyInput = o;
            return this;
        }

        public DatePicker<TModel> IsRtl(bool o) {
            isRtl = o;
            return this;
        }

        public DatePicker<TModel> MinDate(DateTime o) {
            minDate = o;
            return this;
        }

        public DatePicker<TModel> MaxDate(DateTime o) {
            maxDate = o;
            return this;
        }

        public DatePicker<TModel> DefaultDate(DateTime o) {
            defaultDate = o;
            return this;
        }

        public DatePicker<TModel> Placeholder(string o) {
            placeholder = o;
            return this;
        }

        public DatePicker<TModel> DateFormat(string format) {
            dateFormat = format;
            return this;
        }

        /// <summary>
        /// A hidden input also drops the clear button when rendering.
        /// </summary>
        public DatePicker<TModel> InlineCalendar(bool showInlineCalendar = true, bool hideInput = false) {
            inlineCalendar = showInlineCalendar;
            this.hideInput = hideInput;
            return this;
        }

        public DatePicker<TModel> ChangeMonth(bool o = true) {
            changeMonth = o;
            return this;
        }

        public DatePicker<TModel> ChangeYear(bool o = true) {
            changeYear = o;
            return this;
        }

        public DatePicker<TModel> ClearButton(bool o = true) {
            clearButton = o;
            return this;
        }

        public DatePicker<TModel> CssClass(string s) {
            cssClass = s;
            return this;
        }

        /// <summary>
        /// The first argument styles the wrapper div and the second the input, as InitAttributes
        /// shows.
        /// </summary>
        public DatePicker<TModel> HtmlAttributes(object o, object oo = null) {
            htmlAttributes = o;
            inputHtmlAttributes = oo;
            return this;
        }

        public DatePicker<TModel> HtmlAttributes(IDictionary<string, object> o, IDictionary<string, object> oo = null) {
            dictHtmlAttributes = o;
            inputDictHtmlAttributes = oo;
            return this;
        }

        public DatePicker<TModel> Value(DateTime? o) {
            value = o;
            return this;
        }

        public DatePicker<TModel> Svalue(string o) {
            svalue = o;
            return this;
        }

        public DatePicker<TModel> Prefix(string s) {
            prefix = s;
            return this;
        }

        internal override string Render() {
            return MidRender().Render(syncScript);
        }

        /// <summary>
        /// inAttr is built for the input and uiAttr for the wrapper. The name defaults to
        /// Util.FullName, and the id comes from AinfUtil.GetId with the prefix.
        /// </summary>
        internal void InitAttributes(string fieldClass, out IDictionary<string, string> inAttr, out IDictionary<string, string> uiAttr) {
            var fullName = Util.FullName(ai);

            inAttr = Extensions.GetHtmlAttributesDictionary(inputHtmlAttributes, inputDictHtmlAttributes);
            inAttr.AddClass("awe-dtp");
            fullName = inAttr.AddIfLacks("name", fullName);
            inAttr.AddIfLacks("id", AinfUtil.GetId(ai, fullName, prefix));
            // A value found under the field name replaces the one set through Value. String values
            // are parsed, and one that does not parse is shown as given.
            var dataVal = Autil.GetValue(ai, fullName, value);
            if (dataVal != null) {
                // The value is expected to be a DateTime or a string; the else branch casts it to
                // string.
                if (dataVal is DateTime?) {
                    value = (DateTime?)dataVal;
                } else {
                    DateTime temp;
                    if (DateTime.TryParse((string)dataVal, out temp)) value = temp;
                    else svalue = svalue ?? (string)dataVal;
                }
            }
            // A string value takes priority over a date: set through Svalue, it is shown even when
            // a parsed date was found. Otherwise the date is formatted with dateFormat, which
            // MidRender has already filled.
            if (svalue != null) {
                inAttr.AddIfLacks("value", svalue);
            } else if (value != null) {
                inAttr.AddIfLacks("value", value.Value.ToString(dateFormat));
            }

            uiAttr = Extensions.GetHtmlAttributesDictionary(htmlAttributes, dictHtmlAttributes);

            // The validity check uses the name from the attributes, so a name supplied through
            // HtmlAttributes is checked instead of the model path.
            if (!Autil.IsValidField(ai, inAttr["name"])) {
                uiAttr.AddClass("input-validation-error");
            }
            // Classes are added in this order: the field class, awe-field, the caller's class, and
            // then awe-disabled when disabled.
            uiAttr.AddOrMergeVal("class", fieldClass);
            uiAttr.AddOrMergeVal("class", "awe-field");
            if (cssClass != null) {
                uiAttr.AddClass(cssClass);
            }
            if (!isEnabled) {
                uiAttr.AddClass("awe-disabled");
            }
        }

        public string[] GetParts() {
            return MidRender().GetParts();
        }

        public DatePicker<TModel> SyncScript() {
            syncScript = true;
            return this;
        }

        private Jb MidRender() {
            // The culture's short date pattern is stored back into the field, so later renders
            // reuse it.
            if (dateFormat == null) {
                dateFormat = Autil.CurrentShortDatePattern();
            }
            IDictionary<string, string> inAttr, uiAttr;
            InitAttributes("awe-datepicker-field", out inAttr, out uiAttr);
            inAttr.AddIfLacks("size", "1");

            var clearButtonHtml = clearButton
                                      ? "<button type='button' class='awe-btn awe-clearbtn' ><span class='awe-icon awe-icon-x'>" + Settings.DatePicker.ClearButtonText+"</span></button>"
                                      : string.Empty;

            inAttr.AddClass("awe-display");
            inAttr.AddClass("awe-val");
            inAttr.AddClass("awe-txt");
            inAttr.Phill("placeholder", placeholder);

            if (hideInput) {
                inAttr.AddIfLacks("type", "hidden");
                clearButtonHtml = string.Empty;
            } else {
                inAttr.AddIfLacks("type", "text");
            }

            // Readonly inputs also get tabindex -1, so they are skipped when tabbing.
            if (readonlyInput) {
                inAttr.AddIfLacks("readonly", "readonly");
                inAttr.AddIfLacks("tabindex", "-1");
            }

            // The .NET pattern is converted for the client, so "dd/MM/yyyy" set through DateFormat
            // reaches the client in its converted form. The other entries hold the limits, ranges
            // and display flags set on this builder.
            var par = new Jb("par").
                Adds("dateFormat", JQueryDate.ConvertDateFormat(dateFormat)).
                AddBool("changeYear", changeYear).
                AddBool("changeMonth", changeMonth).
                Addsv("yearRange", yearRange).
                AddJsDate("minDate", minDate).
                AddJsDate("maxDate", maxDate).
                AddJsDate("defaultDate", defaultDate).
                AddBool("isRTL", isRtl).
                AddBool("ilc", inlineCalendar).
                Addsv("showOn", showOn).
                AddPresVal("numberOfMonths", numberOfMonths);

            // The client finds the input through "i", so this id must match the one rendered on
            // the input.
            var jb = new Jb("dtp").
                Adds("i", inAttr["id"]).
                Add("p", par.GetJsonObj());

            var popupbtnhtml = string.Format("<button type='button' class='awe-btn awe-dpbtn'><span class='awe-icon awe-icon-datepicker'>{0}</span></button>",
                                             Settings.DatePicker.PopupButtonText);

            // An inline calendar swaps the popup button for an awe-ilc container and marks the
            // wrapper with awe-inl.
            if (inlineCalendar) {
                uiAttr.AddClass("awe-inl");
                popupbtnhtml = "<div class='awe-ilc'></div>";
            }

            // The validation attributes are written inside the input tag, and the button or
            // calendar markup follows it, with the clear button last.
            jb.Html = string.Format("<div {0} ><input {1} {2}/>{3}{4}</div>",
                                    uiAttr.DictToHtmlAttr(),
                                    inAttr.DictToHtmlAttr(),
                                    ai.UnobsValid(),
                                    popupbtnhtml,
                                    clearButtonHtml);
            return jb;
        }
    }
}
