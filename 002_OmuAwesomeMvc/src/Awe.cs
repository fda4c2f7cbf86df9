/*
 * Declares shared constants, enums and small interfaces for the helper builders. The fluent helper
 * interfaces return their own builder type TH, so calls can be chained. IAweCfg holds the
 * per-field settings that Util.InitAttributes2 reads and writes back.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public static class Awe
    {
        public const string LazyNode = "lazy";
    }

    public interface IAwesomeHelper<out TH>
    {
        TH Svalue(string o);
        TH Prefix(string s);
        AweInfo Awe { get; }
    }

    internal interface IAweCfg
    {
        string Svalue { get; set; }
        string Prefix { get; set; }
        IDictionary<string, string> HtmlAttrs { get; set; }
        IDictionary<string, string> InputHtmlAttrs { get; set; }
        IDictionary<string, string> EditorAttrs { get; set; }

        /// <summary>
        /// InitAttributes2 overwrites Value, first with the value resolved for the field and then
        /// with a renderer's output when one is given.
        /// </summary>
        object Value { get; set; }
    }

    /// <summary>
    /// Explicit numbers 0 to 3 pin the integer each selection mode maps to.
    /// </summary>
    public enum SelectionType
    {
        None = 0,
        Single = 1,
        Multiple = 2,
        Multicheck = 3
    }

    public enum Sort
    {
        None = 0,
        Asc,
        Desc
    }

    public enum Persistence
    {
        None,
        View,
        Session,
        Local
    }

    internal static class NodeType
    {
        internal const int Node = 1;
        internal const int Items = 2;
        internal const int Lazy = 3;
    }

    public interface ILoad<out TH>
    {
        TH Load(bool o);
    }

    public interface IAwesomeHelperParent<out TH>
    {
        /// <summary>
        /// The defaults make the parent aliased "parent", reload on change and resolve its id with
        /// the context prefix.
        /// </summary>
        TH Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true);
    }

    public interface IPartRender<out THelper>
    {
        string[] GetParts();
        THelper SyncScript();
    }
}
