namespace Omu.AwesomeMvc
{
    /// <summary>
    /// Header used for grouping rows
    /// </summary>
    public class GroupHeader
    {
        /// <summary>
        /// Header contents
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Whether to collapse or expand header
        /// </summary>
        public bool Collapsed { get; set; }

        /// <summary>
        /// Expand/collapse state persistence key for header row
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Attaches an object to the row
        /// </summary>
        public object Item { get; set; }

        /// <summary>
        /// Ignores persistence state when row is grouped on the same level
        /// </summary>
        public bool IgnorePersistence { get; set; }
    }
}
