/*
 * Renders a date or date-time picker: a text or hidden input, popup or inline calendar, optional
 * clear button, and a `dtp` script builder. Fluent setters only record options. `MidRender` first
 * resolves the date format, then calls `InitAttributes` for the input and field attributes and the
 * shown value. It then adds the buttons and options. `Render` and `GetParts` share `MidRender`,
 * and `Opt`, when set, supplies the format, time mode, name and today-bar flag.
 */
using System;
using System.Collections.Generic;
using IHtmlString = System.Web.IHtmlString;

namespace Omu.AwesomeWebForms
{
    public class DatePicker<TModel> : AwesomeHelperBase, IValueHelper<DatePicker<TModel>>, IPartRender<DatePicker<TModel>>, IPartRenderBase, IAweValHelper, IAwePrefHelper, IAweBaseHelper, IHtmlString
    {
        private string cssClass;
        private string prefix;
        private bool readonlyInput;
        private DateTime? value;
        /// <summary>
        /// A string value; when set, it is shown instead of a formatted `value`.
        /// </summary>
        private string svalue;
        /// <summary>
        /// Starts from `Settings.DatePicker.DateFormat` and may be replaced in `MidRender`.
        /// </summary>
        private string dtformat;
        private bool inlineCalendar;
        private bool selectRange;
        private bool showSeconds;
        private bool hideInput;
        private bool clearButton;
        private bool changeMonth;
        private bool changeYear;
        internal object htmlAttributes;
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        internal object inputHtmlAttributes;
        internal IDictionary<string, object> inputDictHtmlAttributes = new Dictionary<string, object>();
        private string placeholder;

        private bool enabled = true;
        private DateTime? minDate;
        private DateTime? maxDate;
        private DateTime? defaultDate;
        private bool? isRtl;
        private string yearRange;
        private string showOn;
        private int? numberOfMonths;
        private bool syncScript;
        private string popupButtonText;
        private object tag;
        private string dayfunc;

        public DatePicker(AweInfo aweInfo)
            : base(aweInfo)
        {
            Extensions.ReadSettings(this, typeof(Settings.DatePicker));
            dtformat = Settings.DatePicker.DateFormat;
            Extensions.ReadMetasAndSetContextPrefix(this, aweInfo);
        }

        /// <summary>
        /// Setter-only forward to `Prefix`, so the property and the fluent method store into the
        /// same field.
        /// </summary>
        public string Pref { set { Prefix(value); } }

        /// <summary>
        /// Setter-only forward to `Svalue`.
        /// </summary>
        public string Sval { set { Svalue(value); } }

        /// <summary>
        /// Returns null when no `Opt` has been assigned.
        /// </summary>
        public string Name
        {
            get
            {
                if (Opt == null)
                {
                    return null;
                }
                return Opt.Name;
            }
        }

        public DatePicker<TModel> DayFunc(string o)
        {
            dayfunc = o;
            return this;
        }

        /// <summary>
        /// When assigned, `MidRender` takes its format and picks time mode from whether it is a
        /// `DateTimePickerOpt`.
        /// </summary>
        public DatePickerBaseOpt Opt { get; set; }

        public DatePicker<TModel> Tag(object o)
        {
            tag = o;
            return this;
        }

        public DatePicker<TModel> PopupButtonText(string o)
        {
            popupButtonText = o;
            return this;
        }

        public DatePicker<TModel> Enabled(bool o)
        {
            enabled = o;
            return this;
        }

        public DatePicker<TModel> NumberOfMonths(int o)
        {
            numberOfMonths = o;
            return this;
        }

        public DatePicker<TModel> ShowOn(string o)
        {
            showOn = o;
            return this;
        }

        public DatePicker<TModel> YearRange(string o)
        {
            yearRange = o;
            return this;
        }

        public DatePicker<TModel> ReadonlyInput(bool o = true)
        {
            readonlyInput = o;
            return this;
        }

        public DatePicker<TModel> IsRtl(bool o)
        {
            isRtl = o;
            return this;
        }

        public DatePicker<TModel> MinDate(DateTime o)
        {
            minDate = o;
            return this;
        }

        public DatePicker<TModel> MaxDate(DateTime o)
        {
            maxDate = o;
            return this;
        }

        public DatePicker<TModel> DefaultDate(DateTime o)
        {
            defaultDate = o;
            return this;
        }

        public DatePicker<TModel> Placeholder(string o)
        {
            placeholder = o;
            return this;
        }

        /// <summary>
        /// Both flags are set on every call, so calling with only the first argument resets
        /// `hideInput` to false.
        /// </summary>
        public DatePicker<TModel> InlineCalendar(bool showInlineCalendar = true, bool hideInput = false)
        {
            inlineCalendar = showInlineCalendar;
            this.hideInput = hideInput;
            return this;
        }

        public DatePicker<TModel> ShowSeconds(bool val = true)
        {
            showSeconds = val;
            return this;
        }

        public DatePicker<TModel> SelectRange(bool o = true)
        {
            selectRange = o;
            return this;
        }

        public DatePicker<TModel> ChangeMonth(bool o = true)
        {
            changeMonth = o;
            return this;
        }

        public DatePicker<TModel> ChangeYear(bool o = true)
        {
            changeYear = o;
            return this;
        }

        public DatePicker<TModel> ClearButton(bool o = true)
        {
            clearButton = o;
            return this;
        }

        public DatePicker<TModel> CssClass(string s)
        {
            cssClass = s;
            return this;
        }

        /// <summary>
        /// Both fields are overwritten, so omitting `inputAttr` clears input attributes set by an
        /// earlier call.
        /// </summary>
        public DatePicker<TModel> HtmlAttributes(object fieldAttr, object inputAttr = null)
        {
            htmlAttributes = fieldAttr;
            inputHtmlAttributes = inputAttr;
            return this;
        }

        public DatePicker<TModel> HtmlAttributes(IDictionary<string, object> fieldAttr, IDictionary<string, object> inputAttr = null)
        {
            dictHtmlAttributes = fieldAttr;
            inputDictHtmlAttributes = inputAttr;
            return this;
        }

        public DatePicker<TModel> Value(DateTime? o)
        {
            value = o;
            return this;
        }

        public DatePicker<TModel> Svalue(string o)
        {
            svalue = o;
            return this;
        }

        public DatePicker<TModel> Prefix(string s)
        {
            prefix = s;
            return this;
        }

        internal override string Render()
        {
            return MidRender().Render(syncScript);
        }

        internal void InitAttributes(string fieldClass, out IDictionary<string, string> inAttr, out IDictionary<string, string> uiAttr)
        {
            var name = Util.FullName(ai);

            inAttr = Extensions.GetHtmlAttributesDictionary(inputHtmlAttributes, inputDictHtmlAttributes);
            Extensions.AddClass(inAttr, "awe-dtp");
            // `name` becomes the string `AddIfLacks` returns. The id and the value lookup below
            // both use that name.
            name = Extensions.AddIfLacks(inAttr, "name", name);
            Extensions.AddIfLacks(inAttr, "id", AinfUtil.GetId(ai, name, prefix));

            // The bound value is looked up by the resolved name, with the explicitly set `value`
            // passed in as well.
            var dataVal = Autil.GetValue(ai, name, value);
            if (dataVal != null)
            {
                // A boxed `DateTime` matches `DateTime?`, so a model date is taken as is. Any
                // other value goes through the string branch.
                if (dataVal is DateTime?)
                {
                    value = (DateTime?)dataVal;
                }
                else
                {
                    DateTime parsed;
                    // A string that does not parse, such as a posted typo, is shown as given.
                    if (DateTime.TryParse((string)dataVal, out parsed)) value = parsed;
                    else svalue = svalue ?? (string)dataVal;
                }
            }

            // An explicit or unparsed string wins over a date. For example, a `svalue` of "soon"
            // is written as given even when `value` holds a date.
            if (svalue != null)
            {
                Extensions.AddIfLacks(inAttr, "value", svalue);
            }
            else if (value.HasValue)
            {
                // Formatting relies on dtformat, so MidRender must resolve the format before
                // calling this.
                Extensions.AddIfLacks(inAttr, "value", value.Value.ToString(dtformat));
            }
            uiAttr = Extensions.GetHtmlAttributesDictionary(htmlAttributes, dictHtmlAttributes);
            // Marks the field wrapper, not the input, when validation has failed for this name.
            if (!Autil.IsValidField(ai, inAttr["name"]))
            {
                Extensions.AddClass(uiAttr, "input-validation-error");
            }
            // The field class is merged into any class the caller passed in the field attributes
            // rather than replacing it.
            Extensions.AddOrMergeVal(uiAttr, "class", fieldClass);
            Extensions.AddFieldClasses(uiAttr);
            if (cssClass != null)
            {
                Extensions.AddClass(uiAttr, cssClass);
            }
            if (!enabled)
            {
                Extensions.AddClass(uiAttr, "awe-disabled");
            }
        }

        public string[] GetParts()
        {
            return MidRender().GetParts();
        }

        public DatePicker<TModel> SyncScript()
        {
            syncScript = true;
            return this;
        }

        private Jb MidRender()
        {
            var useTime = false;
            // A set `Opt` replaces the format read from settings even when `Opt.Format` is null,
            // in which case the culture fallback below applies.
            if (Opt != null)
            {
                dtformat = Opt.Format;
                useTime = Opt is DateTimePickerOpt;
            }

            // With no format left, date-time mode takes the culture's date-time format (with or
            // without seconds), and date mode takes the culture's short date pattern.
            if (dtformat == null)
            {
                if (useTime)
                {
                    dtformat = Autil.CurrentDateTimeFormat(showSeconds);
                }
                else
                {
                    dtformat = Autil.CurrentShortDatePattern();
                }
            }
            // Formats with month names are rejected at render time, not at setter time. For
            // example, "dd MMM yyyy" throws `AwesomeException`, while "dd/MM/yyyy" passes.
            if (dtformat.Contains("MMM"))
            {
                throw new AwesomeException("date format [" + dtformat + "] is not supported (contains MMM), you can change the date format by setting CurrentCulture or by setting Format proeprty");
            }

            IDictionary<string, string> inAttr, uiAttr;
            InitAttributes("awe-datepicker-field", out inAttr, out uiAttr);
            Extensions.AddIfLacks(inAttr, "size", "1");
            // The same disabled attribute text is placed on both the clear and popup buttons so
            // they match the input's state.
            var disabled = enabled ? string.Empty : "disabled=\"disabled\"";
            var clearBtn = clearButton ? "<button type=\"button\" class=\"awe-btn awe-clrbtn\" " + disabled + " >" + Settings.DatePicker.ClearButtonText + "</button>" : string.Empty;

            Extensions.AddComposEdFieldClass(uiAttr);

            Extensions.AddClass(inAttr, "awe-display");
            Extensions.AddClass(inAttr, "awe-val");
            Extensions.AddClass(inAttr, "awe-txt");
            Extensions.AddClass(inAttr, "o-infoc");
            Extensions.Phill(inAttr, "placeholder", placeholder);
            // A hidden input never gets a clear button. `AddIfLacks` keeps a caller-supplied
            // `type`.
            if (hideInput)
            {
                Extensions.AddIfLacks(inAttr, "type", "hidden");
                clearBtn = string.Empty;
            }
            else
            {
                Extensions.AddIfLacks(inAttr, "type", "text");
            }
            // A read-only input also gets a `tabindex` of -1, taking it out of keyboard tab order,
            // unless the caller set either attribute.
            if (readonlyInput)
            {
                Extensions.AddIfLacks(inAttr, "readonly", "readonly");
                Extensions.AddIfLacks(inAttr, "tabindex", "-1");
            }

            if (!enabled)
            {
                Extensions.AddIfLacks(inAttr, "disabled", "disabled");
            }

            var jb = new Jb("dtp").Adds("format", dtformat).AddBool("changeYear", changeYear, false).AddBool("changeMonth", changeMonth, false).AddBool("showSeconds", showSeconds, false).AddBool("useTime", useTime, false).Addsv("yearRange", yearRange).AddJsDate("minDate", minDate).AddJsDate("maxDate", maxDate).AddJsDate("defaultDate", defaultDate).AddBool("isRTL", isRtl).AddBool("inline", inlineCalendar, false).AddBool("selectRange", selectRange, false).Addsv("showOn", showOn).F("dayf", dayfunc).AddPresVal("numberOfMonths", numberOfMonths).Add("tag", tag.ToJson());
            // `showTodayBar` is written only when `Opt` exists, since the value comes from it.
            if (Opt != null)
            {
                jb.AddBool("showTodayBar", Opt.ShowTodayBar);
            }
            Util.AddCommon(new ComPrms(jb) { id = inAttr["id"], enabled = enabled });

            var popupButton = string.Format("<button type=\"button\" class=\"awe-btn awe-dpbtn\" {1} aria-label=\"open\">{0}</button>", popupButtonText, disabled);
            // An inline calendar replaces the popup button with an empty container `div` and marks
            // the wrapper with `awe-inl`.
            if (inlineCalendar)
            {
                Extensions.AddClass(uiAttr, "awe-inl");
                popupButton = "<div class='awe-ilc'></div>";
            }

            jb.Html = string.Format("<div {0} ><div class=\"awe-elcont\"><input {1} {2}/>{3}{4}</div></div>", new object[] { uiAttr.DictToHtmlAttr(), inAttr.DictToHtmlAttr(), ai.UnobsValid(true), popupButton, clearBtn });
            return jb;
        }

        /// <summary>
        /// `as DateTime?` yields null for anything that is not a `DateTime`, so such input clears
        /// the value rather than throwing.
        /// </summary>
        public DatePicker<TModel> Value(object value)
        {
            Value(value as DateTime?);
            return this;
        }
    }
}
