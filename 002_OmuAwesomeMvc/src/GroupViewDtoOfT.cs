/*
 * Recursive tree node with short-named members: a header, child nodes, items, a footer object and
 * an int.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public class GroupViewDto<T>
    {
        public GroupHeaderDto h { get; set; }
        public IEnumerable<GroupViewDto<T>> gs { get; set; }
        public IList<object> it { get; set; }

        public object f { get; set; }
        public int nt { get; set; }
    }
}
