/*
 * Two parallel shapes for a nested group. GroupView uses readable names, and GroupViewDto mirrors
 * them with short names: h, gs, it, f and nt. Both nest recursively through their group
 * collections.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public class GroupViewDto
    {
        public GroupHeaderDto h { get; set; }
        public IEnumerable<GroupViewDto> gs { get; set; }
        public IEnumerable<object> it { get; set; }
        public object f { get; set; }
        public int nt { get; set; }
    }

    public class GroupView
    {
        public GroupHeader Header { get; set; }
        public IEnumerable<GroupView> Groups { get; set; }
        public IEnumerable<object> Items { get; set; }
        public object Footer { get; set; }
        public int Nt { get; set; }
    }
}
