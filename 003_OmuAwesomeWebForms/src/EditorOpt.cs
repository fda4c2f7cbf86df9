/*
 * EditorOpt is the base for the editor option classes in this namespace and carries name, prefix,
 * value and attribute settings. Value is typed as object and Svalue as string, so both forms of a
 * value can be held.
 */
namespace Omu.AwesomeWebForms
{
    public class EditorOpt
    {
        public string Name { get; set; }
        public string Prefix { get; set; }
        public bool SyncScript { get; set; }
        public object Value { get; set; }
        public string Svalue { get; set; }
        public string CssClass { get; set; }
        public bool? Enabled { get; set; }
        public object InputAttr { get; set; }
        public object FieldAttr { get; set; }
    }

    /// <summary>
    /// Adds text box settings and a nullable ClearBtn for IClearBtnOpt; EditorAttr is a third
    /// untyped attribute object next to InputAttr and FieldAttr.
    /// </summary>
    public class TextBoxOpt : EditorOpt, IClearBtnOpt
    {
        public string Type { get; set; }
        public string Placeholder { get; set; }
        public bool? ClearBtn { get; set; }
        public object EditorAttr { get; set; }
        public string FormatFunc { get; set; }
    }
}
