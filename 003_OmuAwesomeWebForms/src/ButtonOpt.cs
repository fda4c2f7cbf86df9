/*
 * Option bag for a button; HtmlAttributes is an untyped object and the nullable Enabled keeps
 * unset distinct from false.
 */
namespace Omu.AwesomeWebForms
{
    public class ButtonOpt
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string CssClass { get; set; }
        public string OnClick { get; set; }
        public object HtmlAttributes { get; set; }
        public bool? Enabled { get; set; }
    }
}
