using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    /// <summary>
    /// Attribute and string helpers that only the System.Web helpers call.
    /// </summary>
    internal static partial class Extensions
    {
        internal static void AddDisabled(this IDictionary<string, string> attrs, bool enabled)
        {
            if (!enabled) attrs.AddIfLacks("disabled", "disabled");
        }

        internal static void AddFieldClasses(this IDictionary<string, string> attrs)
        {
            attrs.AddOrMergeVal("class", "awe-field");
        }

        /// <summary>
        /// Marks a field whose editor is composed of several elements.
        /// </summary>
        internal static void AddComposEdFieldClass(this IDictionary<string, string> attrs)
        {
            attrs.AddClass("o-cmped");
        }

        /// <summary>
        /// Keeps the browser's own suggestions off the editor; a given autocomplete attribute wins.
        /// </summary>
        internal static void AutocompleteOff(this IDictionary<string, string> attrs)
        {
            attrs.AddIfLacks("autocomplete", "off");
        }

        internal static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        internal static string FormatWith(this string format, params object[] args)
        {
            return format.Fmt(args);
        }
    }
}
