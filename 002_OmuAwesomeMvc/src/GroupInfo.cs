using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Omu.AwesomeMvc
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Object")]
    public class GroupInfo<T>
    {
        /// <summary>
        /// Items of current group
        /// </summary>
        public IEnumerable<T> Items { get; set; }

        /// <summary>
        /// Group column
        /// </summary>
        public string Column { get; set; }

        /// <summary>
        /// Group header title defined by developer
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Level of the grouping (first level, second level etc.)
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Node item. Only valid in case of tree lazy loading aka node items
        /// </summary>
        public T NodeItem { get; set; }

        /// <summary>
        /// Node level. Only valid in case of tree lazy loading aka node items
        /// </summary>
        public int NodeLevel { get; set; }

        /// <summary>
        /// Whether the node is lazy loaded. Only valid in case of tree lazy loading aka node items
        /// </summary>
        public bool Lazy { get; set; }
    }
}
