/*
 * Attributes for lookup and multi-lookup editors. Each bool property with a backing field records
 * its own name in the inherited wasSet collection whenever it is assigned, so a consumer can tell
 * an explicit false from the default. Title, Width and Height are plain auto-properties and are
 * not tracked.
 */
namespace Omu.AwesomeWebForms
{
    public class LookupAttribute : AjaxDropdownAttribute
    {
        private bool customSearch;
        private bool clearButton;
        private bool fullscreen;
        private bool highlightChange;
        private bool tableLayout;

        public string Title { get; set; }

        public bool CustomSearch
        {
            get { return customSearch; }
            set { wasSet.Add("CustomSearch"); customSearch = value; }
        }

        public bool ClearButton
        {
            get { return clearButton; }
            set { wasSet.Add("ClearButton"); clearButton = value; }
        }

        public bool Fullscreen
        {
            get { return fullscreen; }
            set { wasSet.Add("Fullscreen"); fullscreen = value; }
        }

        public bool HighlightChange
        {
            get { return highlightChange; }
            set { wasSet.Add("HighlightChange"); highlightChange = value; }
        }

        public bool TableLayout
        {
            get { return tableLayout; }
            set { wasSet.Add("TableLayout"); tableLayout = value; }
        }

        public int Width { get; set; }

        public int Height { get; set; }
    }

    /// <summary>
    /// Adds a DragAndDrop flag, tracked through wasSet in the same way as the inherited flags.
    /// </summary>
    public class MultiLookupAttribute : LookupAttribute
    {
        private bool dragAndDrop;

        public bool DragAndDrop
        {
            get { return dragAndDrop; }
            set { wasSet.Add("DragAndDrop"); dragAndDrop = value; }
        }
    }
}
