/*
 * Describes one grid column. Id may be left null for AweUtil.SetColumnsIds to fill from Bind or a
 * short client format.
 */
namespace Omu.AwesomeMvc
{
    public class Column {
        private string text;

        public string Id { get; set; }

        public int[] HeaderGroupsIndx { get; set; }

        public string[] HeaderGroups { get; set; }

        public string Bind { get; set; }

        /// <summary>
        /// Another name for Bind: both read and write the same value.
        /// </summary>
        public string Name {
            get => Bind;
            set => Bind = value;
        }

        /// <summary>
        /// Falls back from the set text to Bind and then to an empty string, so a column with Bind
        /// "Price" and no header shows "Price".
        /// </summary>
        public string Header {
            get {
                return text ?? Bind ?? string.Empty;
            }
            set {
                text = value;
            }
        }

        public bool? Sortable { get; set; }

        public bool? Groupable { get; set; }

        public bool? Resizable { get; set; }

        public int Width { get; set; }

        public int? MinWidth { get; set; }

        /// <summary>
        /// Stored as a byte, so it ranges from 0 to 255.
        /// </summary>
        public byte PercentWidth { get; set; }

        public string ClientFormat { get; set; }

        public string FooterClientFormat { get; set; }

        public bool Group { get; set; }

        public Sort Sort { get; set; }

        public int SortRank { get; set; }
        
        public int GroupRank { get; set; }

        public bool? GroupRemovable { get; set; }
        
        public string ClientFormatFunc { get; set; }
        
        public int Order { get; set; }

        public bool Hidden { get; set; }

        public object Tag { get; set; }

        public string CssClass { get; set; }

        public bool? Reorderable { get; set; }

        public string HeaderCssClass { get; set; }
    }
}
