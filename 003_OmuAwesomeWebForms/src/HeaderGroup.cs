/*
 * A column header group, which Grid finds by Id and checks for a Level 0 entry.
 */
namespace Omu.AwesomeWebForms
{
    public class HeaderGroup
    {
        public string Id { get; set; }
        public int Level { get; set; }
        public string Content { get; set; }
        public string CssClass { get; set; }
    }
}
