using System.Diagnostics.CodeAnalysis;

namespace Omu.AwesomeMvc
{
    /// <summary>
    /// Class for transporting grid parameters from client to server
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Page")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifierContainsTypeName", MessageId = "int")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", MessageId = "Tz")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "int")]
    public class GridParams
    {
        public GridParams()
        {
            // Paging is on unless the request turns it off.
            Paging = true;
        }
        /// <remarks/>
        public int Tzo { get; set; }
        /// <summary>
        /// Sets/Returns the current page
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Sets/Returns the current page size
        /// </summary>
        public int? PageSize { get; set; }

        /// <summary>
        /// Sets/Returns the sorting property names
        /// </summary>
        public string[] SortNames { get; set; }

        /// <summary>
        /// Sets/Returns the sorting directions associated with property names
        /// </summary>
        public string[] SortDirections { get; set; }

        /// <summary>
        /// group properties
        /// </summary>
        public string[] Groups { get; set; }

        /// <summary>
        /// group headers
        /// </summary>
        public string[] Headers { get; set; }

        /// <summary>
        /// Whether to page the query
        /// </summary>
        public bool Paging { get; set; }

        /// <summary>
        /// Encoded columns from GridControl
        /// </summary>
        public string Cs { get; set; }

        /// <summary>
        /// Columns from GridControl
        /// </summary>
        public Column[] Columns
        {
            // Each read decodes Cs again, so changes to the returned array are lost unless it is
            // assigned back.
            get
            {
                return AweGridUtils.ToColumns(Cs);
            }
            // Assigning Columns only sets Cs, so both properties always describe the same columns.
            set
            {
                Cs = AweGridUtils.ToGc(value);
            }
        }

        /// <summary>
        /// Key of the model item on the client
        /// </summary>
        public string Key { get; set; }

    }
}
