/*
 * Data editor options implementing IClearBtnOpt through a nullable ClearBtn flag.
 */
namespace Omu.AwesomeWebForms
{
    public class ColorDropdownOpt : DataEditorOpt, IClearBtnOpt
    {
        public bool? ClearBtn { get; set; }
    }
}
