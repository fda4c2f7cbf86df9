/*
 * One node of the grid result tree: a header, either nested Groups or leaf Items, an optional
 * footer, and a node type Nt.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{

    public class GroupView<T>
    {
        public GroupHeader Header { get; set; }
        public IEnumerable<GroupView<T>> Groups { get; set; }
        public IList<object> Items { get; set; }
        public object Footer { get; set; }
        public int Nt { get; set; }
    }
}
