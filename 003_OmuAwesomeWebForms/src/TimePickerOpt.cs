/*
 * Editor options for a time picker with a nullable ClearBtn; Step is a plain int, so it reads 0
 * when unset.
 */
namespace Omu.AwesomeWebForms
{
    public class TimePickerOpt : EditorOpt, IClearBtnOpt
    {
        public string Caption { get; set; }
        public int Step { get; set; }
        public bool? ClearBtn { get; set; }
        public bool ShowSeconds { get; set; }
    }
}
