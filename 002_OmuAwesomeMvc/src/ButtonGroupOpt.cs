/*
 * Data-editor options that add only the Multiple flag.
 */
namespace Omu.AwesomeMvc
{
    public class ButtonGroupOpt : DataEditorOpt
    {
        public bool Multiple { get; set; }
    }
}
