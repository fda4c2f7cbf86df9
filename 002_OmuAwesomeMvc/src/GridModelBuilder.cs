/*
 * Builds one page of grid data from a query and the client's grid parameters. The constructor
 * installs default delegates for ordering, group headers, footers, mapping and group comparison,
 * and checks that sort names and directions pair up. BuildModel rewrites gridParams from column
 * definitions, applies a default key sort, then orders and pages the query, or fetches a single
 * item through GetItem when the client sends a key. BuildGroupView then splits the items
 * recursively into groups, and BuildNode expands tree children. BuildModel fills orderParms and
 * treeHeight, which BuildNode later reads and updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;
using Omu.AwesomeMvc.DynamicQuery;

namespace Omu.AwesomeMvc
{
    ///<summary>
    /// Used for configuring the grid model loader
    ///</summary>
    public class GridModelBuilder<T>
    {
        /// <summary>
        /// BuildModel writes back into this object: Groups, Headers, SortNames, SortDirections and
        /// sometimes Page are overwritten.
        /// </summary>
        private readonly GridParams gridParams;
        /// <summary>
        /// The whole query. BuildModel replaces it with the ordered query and counts it for
        /// ItemsCount, so the count covers all rows, not just the current page.
        /// </summary>
        private IQueryable<T> items;
        /// <summary>
        /// Deepest tree node level reached by BuildNode. BuildModel resets it to 0 and returns it
        /// as Th.
        /// </summary>
        private int treeHeight;
        /// <summary>
        /// One [name, direction] pair per sort column, built in BuildModel. BuildNode also uses it
        /// so tree children are sorted like the top level.
        /// </summary>
        private IList<string[]> orderParms;
        private Func<GroupInfo<T>, object> makeFooter;
        private Func<T, int, object> getChildren;
        private Func<string, object, object, bool> areInSameGroup;
        private Func<GroupInfo<T>, GroupHeader> makeHeader;
        private Func<T, object> map;

        private Sort defaultKeySort = Sort.Desc;

        ///<remarks/>
        public GridModelBuilder(IQueryable<T> items, GridParams gridParams)
        {
            if (gridParams == null) throw new ArgumentNullException("gridParams");
            this.gridParams = gridParams;
            this.items = items;

            //default implementations
            OrderByFunc = Dlinq.OrderBy;
            // Default header: a tree node shows its mapped item. A group shows its title, a colon
            // and the HTML-encoded value from its first item, e.g. Header "Country" and value
            // France give "Country: France".
            makeHeader = info =>
            {
                if (info.NodeItem != null) return new GroupHeader { Item = map(info.NodeItem) };
                var first = info.Items.First();
                var firstValue = GetStrValN(info.Column, first);
                return new GroupHeader { Content = info.Header + ": " + Autil.HtmlEncode(firstValue), Collapsed = false };
            };

            // By default no footer is produced at any level.
            makeFooter = delegate { return null; };

            map = o => o;

            // Default grouping test compares the string values of two items. A comma-separated
            // path such as "City,Zip" counts as one group only when every listed column matches.
            areInSameGroup = (path, o, oo) =>
                {
                    if (!path.Contains(","))
                        return GetStrVal(path, o) == GetStrVal(path, oo);
                    var paths = path.Split(',');
                    var b = true;
                    foreach (var p in paths)
                    {
                        b = b && GetStrVal(p, o) == GetStrVal(p, oo);
                    }
                    return b;
                };

            if (gridParams.SortNames != null && gridParams.SortNames.Count() != 0)
            {

                // BuildModel reads SortDirections[i] for each SortNames[i], so the arrays must
                // line up one to one by index.
                if (gridParams.SortDirections == null || gridParams.SortDirections.Count() != gridParams.SortNames.Count())
                {
                    throw new InvalidDataException("GridParams properties SortNames and SortDirections arrays should have the same count");
                }
            }
        }

        /// <summary>
        /// Function executed foreach footer row
        /// </summary>
        public Func<GroupInfo<T>, object> MakeFooter { get { return makeFooter; } set { makeFooter = value; } }

        ///<summary>
        /// Function executed to order data. Defaults to Dlinq.OrderBy
        ///</summary>
        public Func<IQueryable<T>, string[][], IQueryable<T>> OrderByFunc { get; set; }

        /// <summary>
        ///  Function executed to query the data when key is requested by client. Needed for editing operations
        /// </summary>
        public Func<T> GetItem { get; set; }

        /// <summary>
        ///  Function executed to get the children of a node
        /// </summary>
        public Func<T, int, object> GetChildren { get { return getChildren; } set { getChildren = value; } }

        /// <summary>
        ///  Function executed to decide if two T instances are grouped in the same group
        /// </summary>
        public Func<string, object, object, bool> AreInSameGroup
        {
            get { return areInSameGroup; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                areInSameGroup = value;
            }
        }

        /// <summary>
        ///  Returns property to be the unique identifier
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        ///  Sets property to be the unique identifier
        /// </summary>
        public Expression<Func<T, object>> KeyProp
        {
            set
            {
                // Only the member name is stored, e.g. o => o.Id sets Key to "Id".
                Key = Util.GetMemberInfo(value).Member.Name;
            }
        }

        /// <summary>
        /// Sets key column sort direction when SortNames is not set
        /// </summary>
        public Sort DefaultKeySort { get { return defaultKeySort; } set { defaultKeySort = value; } }
        /// <summary>
        /// Function applied to construct GroupHeader based on GroupInfo
        /// </summary>
        public Func<GroupInfo<T>, GroupHeader> MakeHeader
        {
            get { return makeHeader; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                makeHeader = value;
            }
        }

        /// <summary>
        /// Function applied to cast T to output type
        /// </summary>
        public Func<T, object> Map
        {
            get { return map; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                map = value;
            }
        }
        /// <summary>
        /// Sets a value representing the number of pages to be served to the client
        /// </summary>
        public long? PageCount { get; set; }

        /// <summary>
        /// Sets a value representing the number of items to be served to the client
        /// </summary>
        public long? ItemsCount { get; set; }
        /// <summary>
        /// Sets the number of rows to freeze when scrolling
        /// </summary>
        public int FrozenRows { get; set; }
        /// <summary>
        /// Sets a custom object assigned to grid.Tag property
        /// </summary>
        public object Tag { get; set; }

        ///<summary>
        ///Returns the GridModel as a dto used by GridControl grid
        ///</summary>
        public GridModelDto<T> Build()
        {
            return AweGridUtils.ModelToDto(BuildModel());
        }

        ///<summary>
        ///Returns a strongly typed GridModel used by GridControl grid
        ///</summary>
        public GridModel<T> BuildModel()
        {
            treeHeight = 0;
            string columns = null;

            // Tree node keys are built from each item's Key column value, so a tree cannot be
            // built without Key.
            if (getChildren != null && Key == null)
                throw new ArgumentException("GridModelBuilder.Key should have value when GridModelBuilder.GetChildren is set");

            // When column definitions arrive, they replace any Groups, Headers and sort arrays
            // that were sent directly. Each list is ordered by its rank, and only grouped or
            // sorted columns are included.
            if (gridParams.Columns != null && gridParams.Columns.Length != 0)
            {
                gridParams.Groups = gridParams.Columns.Where(o => o.Group).OrderBy(o => o.GroupRank).Select(o => o.Bind).ToArray();
                gridParams.Headers = gridParams.Columns.Where(o => o.Group).OrderBy(o => o.GroupRank).Select(o => o.Header).ToArray();
                gridParams.SortNames = gridParams.Columns.Where(o => o.Sort != Sort.None).OrderBy(o => o.SortRank).Select(o => o.Bind).ToArray();
                gridParams.SortDirections = gridParams.Columns.Where(o => o.Sort != Sort.None).OrderBy(o => o.SortRank).Select(o => o.Sort == Sort.Asc ? "asc" : "desc").ToArray();
                // The columns are encoded again in display order and returned to the client as Cs.
                columns = AweGridUtils.ToGc(gridParams.Columns.OrderBy(o => o.Order));
            }


            var pageSize = gridParams.PageSize ?? 10;
            // A missing, zero or negative page size falls back to 10.
            if (pageSize < 1) pageSize = 10;

            IQueryable<T> pageItems = items;


            // If the caller has already set PageCount, it has paged the data itself. The items are
            // then used as given, with no sorting, paging or key lookup, and ItemsCount stays as
            // the caller set it (0 if unset).
            if (PageCount == null)
            {
                // With no requested sort, the rows are sorted by Key in DefaultKeySort order,
                // unless DefaultKeySort is None.
                if ((gridParams.SortNames == null || gridParams.SortNames.Length == 0) && !string.IsNullOrWhiteSpace(Key) &&
                    DefaultKeySort != Sort.None)
                {
                    gridParams.SortNames = new[] { Key };
                    gridParams.SortDirections = new[] { DefaultKeySort == Sort.Asc ? "asc" : "desc" };

                }
                if (gridParams.SortNames != null && gridParams.SortNames.Any())
                {
                    orderParms = new List<string[]>();
                    for (var i = 0; i < gridParams.SortNames.Length; i++)
                    {
                        var sortName = gridParams.SortNames[i];
                        var sortDirection = gridParams.SortDirections[i];
                        orderParms.Add(new[] { sortName, sortDirection });
                    }
                }
                // A null client key means a normal page request. Otherwise only the single item
                // returned by GetItem is served, and grouping is skipped.
                if (gridParams.Key == null)
                {
                    if (orderParms != null) items = OrderByFunc(items, orderParms.ToArray());
                    if (gridParams.Paging)
                    {
                        var pageItemsArr = AweUtil.GetPage(items, gridParams.Page, pageSize).ToArray();
                        // A page past the end falls back to page 1. Example: 25 items, page size
                        // 10 and page 5 give an empty page, so page 1 is loaded and Page is reset
                        // to 1.
                        if (pageItemsArr.Length == 0 && gridParams.Page > 1)
                        {
                            gridParams.Page = 1;
                            pageItemsArr = AweUtil.GetPage(items, gridParams.Page, pageSize).ToArray();
                        }
                        pageItems = pageItemsArr.AsQueryable();
                    }
                    else
                    {
                        // With paging off, the whole ordered query becomes the data.
                        pageItems = items;
                    }
                }
                else
                {
                    var arr = new List<T>();
                    if (GetItem == null)
                        throw new NullReferenceException(
                            "GetItem Func needs to be defined, e.g. new GridModelBuilder(...){ GetItem = () => Db.Get<Dinner>(Convert.ToInt32(g.Key)) \n used by Lazy Loading and api.update");
                    var item = GetItem();
                    if (item != null)
                        arr.Add(item);
                    pageItems = arr.AsQueryable();
                }
            }
            // Groups is defaulted to an empty array so that GroupCount and the recursion depth
            // check never see null.
            gridParams.Groups = gridParams.Groups ?? new String[0];
            GroupView<T> data = BuildData(pageItems, gridParams.Key != null);
            if (PageCount == null)
            {
                // Page count is rounded up. Example: 25 items with page size 10 gives Ceiling(2.5)
                // = 3 pages.
                ItemsCount = items.LongCount();
                PageCount = (long)Math.Ceiling(ItemsCount.Value / (double)pageSize);
            }


            return new GridModel<T>
            {
                Data = data,
                PageCount = PageCount.Value,
                ItemsCount = ItemsCount ?? 0,
                PageSize = pageSize,
                Page = gridParams.Paging ? gridParams.Page : 1,
                Pgn = gridParams.Paging,
                Cs = columns,
                GroupCount = gridParams.Groups.Length,
                Th = treeHeight,
                Key = Key,
                Fr = FrozenRows,
                Tag = Tag
            };
        }

        /// <summary>
        /// Joins the column's values with spaces and uses an empty string for null. The result is
        /// used to compare groups and to build keys.
        /// </summary>
        private static string GetStrVal(string propName, object o)
        {
            var val = AweUtil.GetColumnValue(propName, o);
            return val == null ? string.Empty : string.Join(" ", val);
        }

        /// <summary>
        /// Display form of a column value: null values are dropped, DateTime values use the short
        /// date format, and the parts are separated by single spaces. Used only in the default
        /// group header text.
        /// </summary>
        private static string GetStrValN(string propName, object o)
        {
            var val = AweUtil.GetColumnValue(propName, o);
            var res = string.Empty;
            if (val == null) return string.Empty;
            var notFirst = false;
            foreach (var item in val.Where(v => v != null))
            {
                if (notFirst) res += " ";
                notFirst = true;
                var type = item.GetType();
                if (type == typeof(DateTime) || type == typeof(DateTime?))
                {
                    var dateTime = (DateTime?)item;
                    res += dateTime.Value.ToShortDateString();
                }
                else
                    res += item;

            }
            return res;
        }

        /// <summary>
        /// The root key is "$" plus the page number, e.g. "$2", so that keys differ from page to
        /// page.
        /// </summary>
        private GroupView<T> BuildData(IEnumerable<T> pageItems, bool ignoreGroups)
        {
            return BuildGroupView(pageItems.ToArray(),
                ignoreGroups ? new string[0] : gridParams.Groups, gridParams.Headers, 0,
                "$" + gridParams.Page);
        }

        /// <summary>
        /// Recursive step: groupIndex is the current grouping depth. At the last depth, the items
        /// become mapped rows or tree nodes. Otherwise they are split into runs of consecutive
        /// matching items, so the input must already be ordered by the group columns for equal
        /// values to land in one group.
        /// </summary>
        private GroupView<T> BuildGroupView(T[] groupItems, string[] groupColumns, string[] groupNames, int groupIndex,
            string key)
        {
            var result = new GroupView<T>();

            if (groupIndex == 0)
            {
                // The root footer is computed over all items. Footers for nested groups are set by
                // the caller after each recursive call.
                result.Footer = makeFooter(new GroupInfo<T> { Items = groupItems });
            }
            var level = groupIndex + 1;
            if (groupIndex == groupColumns.Length)
            {
                // With no child function, or no items, the rows are emitted flat through map.
                if (getChildren == null || !groupItems.Any())
                    result.Items = groupItems.Select(map).ToArray();
                else
                    BuildNode(result, groupItems, key, level, 0);
            }
            else
            {
                IList<GroupView<T>> groups = new List<GroupView<T>>();
                var current = new List<T>();
                var groupColumn = groupColumns[groupIndex];

                // A new group starts each time an item differs from the first item of the current
                // run. Example: values A, A, B, A give three groups: A, B and A.
                for (var i = 0; i != groupItems.Length; i++)
                {
                    var item = groupItems[i];
                    if (current.Count == 0)
                    {
                        current.Add(item);
                        continue;
                    }
                    if (areInSameGroup(groupColumn, current.First(), item))
                    {
                        current.Add(item);
                        continue;
                    }

                    // The run's first item supplies the group value used in the key.
                    var sample = current.First();
                    var value = GetStrVal(groupColumns[groupIndex], sample);
                    var info = new GroupInfo<T>
                    {
                        Items = current,
                        Column = groupColumns[groupIndex],
                        Header = groupNames[groupIndex],
                        Level = level
                    };
                    // Keys chain from the parent key. Example: parent "$1", index 0, column
                    // "Country" and value "France" give "$1$0CountryFrance" (the value is
                    // URL-encoded).
                    var groupKey = MakeKey(key, groupIndex, groupColumn, value);
                    var subResult = BuildGroupView(current.ToArray(), groupColumns, groupNames, groupIndex + 1, groupKey);
                    subResult.Header = makeHeader(info);
                    // A key set by a custom makeHeader is kept. Only a missing key gets the
                    // generated one.
                    subResult.Header.Key = subResult.Header.Key ?? groupKey;
                    subResult.Footer = makeFooter(info);
                    groups.Add(subResult);
                    current = new List<T> { item };
                }

                // The loop closes a run only when a different item appears, so the last run is
                // flushed here.
                if (current.Count != 0)
                {
                    var sample = current.First();
                    var value = GetStrVal(groupColumns[groupIndex], sample);
                    var info = new GroupInfo<T>
                    {
                        Items = current,
                        Column = groupColumns[groupIndex],
                        Header = groupNames[groupIndex],
                        Level = level
                    };
                    var groupKey = MakeKey(key, groupIndex, groupColumn, value);
                    var subResult = BuildGroupView(current.ToArray(), groupColumns, groupNames, groupIndex + 1, groupKey);
                    subResult.Header = makeHeader(info);
                    subResult.Header.Key = subResult.Header.Key ?? groupKey;
                    subResult.Footer = makeFooter(info);
                    groups.Add(subResult);
                }
                result.Groups = groups;
            }
            return result;
        }

        /// <summary>
        /// Expands tree nodes recursively. For each item, getChildren returns a query of children,
        /// the Awe.LazyNode marker, or null (treated as no children). Items with children become
        /// Node groups that recurse at nodeLevel + 1, lazy items become collapsed Lazy groups, and
        /// childless items are collected as rows.
        /// </summary>
        private void BuildNode(GroupView<T> result, IEnumerable<T> groupItems, string key, int level, int nodeLevel)
        {
            if (nodeLevel > treeHeight) treeHeight = nodeLevel;
            var groups = new List<GroupView<T>>();
            foreach (var item in groupItems)
            {
                // The child level is passed as nodeLevel + 1 so the callback can limit depth.
                var children = (getChildren(item, nodeLevel + 1) ?? Enumerable.Empty<T>().AsQueryable());
                var childItems = children as IQueryable<T>;
                // Reference comparison: only the exact string instance Awe.LazyNode marks a lazy node.
                var lazy = children == (object)Awe.LazyNode;
                if (childItems == null && !lazy)
                    throw new ArgumentException("getChildren should return an IQueryable<T> or Awe.LazyNode");
                if (childItems != null && orderParms != null)
                    childItems = OrderByFunc(childItems, orderParms.ToArray());
                // For a lazy node, childItems is null. The || stops Any from being called on it.
                if (lazy || childItems.Any())
                {

                    var value = GetStrVal(Key, item);
                    // The node key uses only the item's Key value, e.g. Id 7 gives "$7". It does
                    // not include the parent key.
                    var itemKey = MakeNodeKey(key, value);

                    var subResult = new GroupView<T> { Nt = lazy ? NodeType.Lazy : NodeType.Node };
                    subResult.Header = makeHeader(new GroupInfo<T>
                    {
                        Items = childItems,
                        NodeItem = item,
                        Level = level,
                        NodeLevel = nodeLevel,
                        Lazy = lazy
                    });
                    subResult.Header.Key = subResult.Header.Key ?? itemKey;
                    // Lazy nodes start collapsed, and their children are not loaded here.
                    if (lazy)
                        subResult.Header.Collapsed = true;
                    else
                        BuildNode(subResult, childItems, itemKey, level, nodeLevel + 1);
                    groups.Add(subResult);
                }
                else
                {
                    if (nodeLevel > treeHeight) treeHeight = nodeLevel;
                    // Neighbouring leaves share one NodeType.Items group so they are not wrapped one
                    // per item.
                    if (groups.Count == 0 || groups.Last().Nt != NodeType.Items)
                        groups.Add(new GroupView<T> { Items = new List<object> { map(item) }, Nt = NodeType.Items });
                    else
                        groups.Last().Items.Add(map(item));
                }
            }
            // When every item was a leaf, the single Items group is unwrapped into result.Items,
            // so the output is a plain row list instead of one nested group.
            if (groups.Count == 1 && groups[0].Nt == NodeType.Items)
            {
                result.Items = groups[0].Items;
                return;
            }
            result.Groups = groups;
        }

        /// <summary>
        /// Group key: parent key, "$", depth index, column name and URL-encoded value.
        /// </summary>
        private string MakeKey(string key, int groupIndex, string group, string val)
        {
            return key + "$" + groupIndex + group + Autil.UrlEncode(val);
        }

        /// <summary>
        /// Node key: "$" followed by the URL-encoded key value.
        /// </summary>
        private string MakeNodeKey(string key, string val)
        {
            return "$" + Autil.UrlEncode(val);
        }
    }
}
