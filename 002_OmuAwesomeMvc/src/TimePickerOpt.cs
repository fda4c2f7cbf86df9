/*
 * Time picker settings on top of EditorOpt: a caption, a step, a clear button and seconds display.
 */
namespace Omu.AwesomeMvc
{
    public class TimePickerOpt : EditorOpt, IClearBtnOpt
    {
        public string Caption { get; set; }
        public int Step { get; set; }
        public bool? ClearBtn { get; set; }
        public bool ShowSeconds { get; set; }
    }
}
