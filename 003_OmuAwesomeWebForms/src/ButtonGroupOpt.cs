/*
 * Button-group editor options: the DataEditorOpt settings plus a Multiple flag.
 */
namespace Omu.AwesomeWebForms
{
    public class ButtonGroupOpt : DataEditorOpt
    {
        public bool Multiple { get; set; }
    }
}
