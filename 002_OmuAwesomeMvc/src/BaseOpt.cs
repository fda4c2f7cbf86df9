/*
 * Declares the option bags that the helpers are configured from, arranged as an inheritance tree.
 * EditorOpt carries name, prefix, value, enabled and attribute settings. DataEditorOpt adds remote
 * loading and parent and parameter links. The textbox, picker and checkbox options extend
 * EditorOpt, while the popup and button options stand apart. The classes only hold data, except
 * for the AllowDecimals setter, which maps onto Decimals.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public class EditorOpt
    {
        /// <summary>
        /// String form of the value: TimePicker2 fills it through its Sval setter and passes it to
        /// InitAttributes alongside Value.
        /// </summary>
        public string Svalue { get; set; }
        public bool SyncScript { get; set; }
        public string Name { get; set; }
        public string Prefix { get; set; }
        public object Value { get; set; }
        public string CssClass { get; set; }
        /// <summary>
        /// Nullable so that unset can be told apart from false; TimePicker2 treats null as enabled.
        /// </summary>
        public bool? Enabled { get; set; }
        public object InputAttr { get; set; }
        public object FieldAttr { get; set; }
    }

    /// <summary>
    /// A config object implementing this produces its settings from a GridColumnEvalContext, which
    /// carries the view's IHtmlHelper and a list of mod names.
    /// </summary>
    public interface IEvalGridColumnCfg
    {
        object EvalCfg(GridColumnEvalContext awe);
    }

    public class TextBoxOpt : EditorOpt, IClearBtnOpt
    {
        public string Placeholder { get; set; }
        public bool? ClearBtn { get; set; }
        public string FormatFunc { get; set; }
        public string Type { get; set; }
        public object EditorAttr { get; set; }
    }

    public class NumericInputOpt : TextBoxOpt
    {
        public bool? ShowSpinners { get; set; }
        public double? Step { get; set; }
        public int? Decimals { get; set; }

        /// <summary>
        /// Write-only: true sets Decimals to null and false sets it to 0, so AllowDecimals and
        /// Decimals overwrite each other and whichever is assigned last wins.
        /// </summary>
        public bool AllowDecimals
        {
            set
            {
                if (value) Decimals = null;
                else Decimals = 0;
            }
        }

        public double? Max { get; set; }
        public double? Min { get; set; }
        public bool AllowNegative { get; set; }
        public bool NoFocusOnSpin { get; set; }
        public bool BigSpinButtons { get; set; }
        public bool ReadonlyInput { get; set; }
    }

    public class DatePickerBaseOpt : EditorOpt, IClearBtnOpt
    {
        public string Placeholder { get; set; }
        public bool? ClearBtn { get; set; }
        public string DayFunc { get; set; }
        public int? NumberOfMonths { get; set; }
        public string YearRange { get; set; }
        public bool? ReadonlyInput { get; set; }
        public bool? IsRtl { get; set; }
        public System.DateTime? MinDate { get; set; }
        public System.DateTime? MaxDate { get; set; }
        public System.DateTime? DefaultDate { get; set; }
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

    /// <summary>
    /// Base for editors that load their items from a Url or a DataFunc; Parents and Parameters
    /// fulfil IParentParamOpt.
    /// </summary>
    public class DataEditorOpt : EditorOpt, IParentParamOpt
    {
        public bool? Load { get; set; }
        public string Url { get; set; }
        public string DataFunc { get; set; }
        public string ParameterFunc { get; set; }
        public List<ParentOpt> Parents { get; set; }
        public List<ParameterOpt> Parameters { get; set; }
        public bool AutoSelectFirst { get; set; }
    }


    public class PopupButtonOpt
    {
        public string Text { get; set; }
        public string Action { get; set; }
    }

    /// <summary>
    /// Not an EditorOpt, so a popup carries no value. Width and Height are nullable, while MaxWidth
    /// is a plain int that defaults to 0.
    /// </summary>
    public class PopupBaseOpt : IParentParamOpt
    {
        public bool? ShowHeader { get; set; }
        public string OnClose { get; set; }
        public string Url { get; set; }

        public string Title { get; set; }
        public bool Modal { get; set; }
        public bool Fullscreen { get; set; }
        public int MaxWidth { get; set; }
        public string Content { get; set; }
        public string PopupClass { get; set; }

        public bool Top { get; set; }

        public string Group { get; set; }
        public string Name { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public bool Dropdown { get; set; }
        public bool OutClickClose { get; set; }

        public string ParameterFunc { get; set; }

        public List<ParentOpt> Parents { get; set; }
        public List<ParameterOpt> Parameters { get; set; }

        /// <summary>
        /// Each PopupButtonOpt pairs a button text with an Action string.
        /// </summary>
        public IEnumerable<PopupButtonOpt> Buttons { get; set; }
        public bool Inline { get; set; }
        public string InlTrg { get; set; }
    }

    public class PopupFormOpt : PopupBaseOpt
    {
        public string OnSuccess { get; set; }
        public bool? UseDefaultButtons { get; set; }
        public string OnLoad { get; set; }
    }

    public class PopupOpt : PopupBaseOpt
    {
        public bool LoadOnce { get; set; }
    }

    public class ButtonOpt
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string CssClass { get; set; }
        public string OnClick { get; set; }
        public object HtmlAttributes { get; set; }
        public bool? Enabled { get; set; }
    }

    public class CheckBoxOpt : EditorOpt
    {
        public bool EmptyFalseVal { get; set; }
    }

    public class ToggleOpt : CheckBoxOpt
    {
        public string Width { get; set; }
        public string Yes { get; set; }
        public string No { get; set; }
    }

    /// <summary>
    /// Gets ClearBtn from IClearBtnOpt, as the textbox and date picker options do.
    /// </summary>
    public class ColorDropdownOpt : DataEditorOpt, IClearBtnOpt
    {
        public bool? ClearBtn { get; set; }
    }
}
