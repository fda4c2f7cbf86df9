/*
 * Holds the Str constants enb and tag, and the autocomplete option bag, which adds text-entry and
 * property-id settings to the data-loading options inherited from DataEditorOpt.
 */
using System.Web;

namespace Omu.AwesomeMvc
{
    internal static class Str
    {
        public const string Enb ="enb";
        public const string Tag = "tag";
    }
    public class AutocompleteOpt : DataEditorOpt
    {
        public bool Numeric { get; set; }
        public bool Encode { get; set; }
        public string Placeholder { get; set; }
        public int? MaxLength { get; set; }
        public int MinLength { get; set; }
        public int Delay { get; set; }
        public bool Cache { get; set; }
        public string PropId { get; set; }
        public bool GeneratePropId { get; set; }
        public string ItemFunc { get; set; }
    }
}
