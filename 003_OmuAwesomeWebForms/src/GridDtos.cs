/*
 * Holds the group data shapes for grid grouping. GroupHeaderDto and GroupViewDto use short member
 * names that line up by type and position with the longer names in GroupHeader and GroupView. A
 * view nests other views through its Groups or gs member, so a grouping forms a tree, with items,
 * a footer object and an Nt count at each node. GroupInfo<T> carries one group's items with its
 * column, header, levels, node item, Lazy flag and the full item array.
 */
using System.Collections.Generic;

namespace Omu.AwesomeWebForms
{
    public class GroupHeaderDto
    {
        public string c { get; set; }
        public bool cl { get; set; }
        public string k { get; set; }
        public string gkey { get; set; }
        /// <summary>
        /// Typed as object, like Item in GroupHeader, so any item can be attached to a header.
        /// </summary>
        public object i { get; set; }
        public bool ip { get; set; }
    }

    public class GroupHeader
    {
        public string Content { get; set; }
        public bool Collapsed { get; set; }
        public string Key { get; set; }
        public string Gkey { get; set; }
        public object Item { get; set; }
        public bool IgnorePersistence { get; set; }
    }

    public class GroupInfo<T>
    {
        public IEnumerable<T> Items { get; set; }
        public string Column { get; set; }
        public string Header { get; set; }
        public int Level { get; set; }
        public T NodeItem { get; set; }
        public int NodeLevel { get; set; }
        public bool Lazy { get; set; }
        public T[] AllItems { get; set; }
    }

    public class GroupViewDto
    {
        public GroupHeaderDto h { get; set; }
        /// <summary>
        /// This member refers to the class itself, so groups can nest to any depth.
        /// </summary>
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
