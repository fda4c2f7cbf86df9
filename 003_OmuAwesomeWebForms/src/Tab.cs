/*
 * Holds one tab's Name, Content, CssClass and Button strings.
 */
namespace Omu.AwesomeWebForms
{
    internal class Tab
    {
        public string Name { get; set; }

        public string Content { get; set; }

        public string CssClass { get; set; }

        public string Button { get; set; }
    }
}
