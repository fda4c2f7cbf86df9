/*
 * Adds autocomplete settings to DataEditorOpt; MaxLength is nullable so unset differs from zero,
 * while MinLength and Delay are 0 unless assigned.
 */
namespace Omu.AwesomeWebForms
{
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
