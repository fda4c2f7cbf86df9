/*
 * CheckBoxOpt adds EmptyFalseVal to EditorOpt, and ToggleOpt extends it with a Width and Yes and
 * No strings.
 */
namespace Omu.AwesomeWebForms
{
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
}
