/*
 * DatePickerBaseOpt holds the settings shared by two pickers: DateTimePickerOpt adds ShowSeconds,
 * and DatePickerOpt adds SelectRange. Most flags and the dates are nullable, so an unassigned
 * value stays null and can be told apart from false, zero or a real date.
 */
using System;

namespace Omu.AwesomeWebForms
{
    /// <summary>
    /// Plain bools here, such as InlineCalendar, default to false, unlike the nullable flags beside
    /// them.
    /// </summary>
    public class DatePickerBaseOpt : EditorOpt, IClearBtnOpt
    {
        public string Placeholder { get; set; }
        public bool? ClearBtn { get; set; }
        public string DayFunc { get; set; }
        public int? NumberOfMonths { get; set; }
        public string YearRange { get; set; }
        public bool? ReadonlyInput { get; set; }
        public bool? IsRtl { get; set; }
        public DateTime? MinDate { get; set; }
        public DateTime? MaxDate { get; set; }
        public DateTime? DefaultDate { get; set; }
        public string Format { get; set; }
        public bool InlineCalendar { get; set; }
        public bool? ChangeMonth { get; set; }
        public bool? ChangeYear { get; set; }
        public bool? ShowTodayBar { get; set; }
    }

    public class DateTimePickerOpt : DatePickerBaseOpt
    {
        public bool ShowSeconds { get; set; }
    }

    public class DatePickerOpt : DatePickerBaseOpt
    {
        public bool SelectRange { get; set; }
    }
}
