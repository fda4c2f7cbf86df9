using System;
using System.Collections.Generic;
using System.Linq;

namespace Omu.AwesomeMvc
{
    internal class Nst
    {
        public string U { get; set; }
        public string F { get; set; }
        public string C { get; set; }
        public int L { get; set; }
        public int T { get; set; }
        public bool S { get; set; }
    }

    internal static class AweGridUtils
    {

        /// <summary>
        /// Reads back the short form made by ToGc; empty input gives null rather than an empty
        /// array.
        /// </summary>
        internal static Column[] ToColumns(string gcStr)
        {
            if (string.IsNullOrWhiteSpace(gcStr))
            {
                return null;
            }
            var dess = Autil.Deserialize<Gc[]>(gcStr);
            var l = new List<Column>();
            foreach (var o in dess)
            {
                var col = new Column
                {
                    Id = o.I,
                    Bind = o.P,
                    Header = o.H,
                    ClientFormat = o.T,
                    FooterClientFormat = o.Ft,
                    ClientFormatFunc = o.F,
                    Groupable = Util.IntToBool(o.G),
                    Sortable = Util.IntToBool(o.S),
                    Group = Util.IntToBool(o.Gd),
                    SortRank = o.So,
                    GroupRank = o.Gk,
                    GroupRemovable = Util.IntToBool(o.Gr),
                    Sort = (Sort)o.Sort,
                    Order = o.O,
                    Hidden = Util.IntToBool(o.Hid),
                    CssClass = o.Cc,
                    HeaderCssClass = o.Hcc,
                    Width = o.W,
                    MinWidth = o.Mw,
                    Resizable = o.R,
                    Reorderable = Util.IntToBool(o.Re),
                    Tag = o.Tag,
                };
                l.Add(col);
            }
            return l.ToArray();
        }

        private static int GetWidth(Column o, int gridWidth)
        {
            // An explicit width wins, and a percent above 100 is capped. Example: grid width 500
            // and 30% gives a width of 150, which is written back to the column.
            if (o.Width == 0 && o.PercentWidth > 0)
            {
                if (o.PercentWidth > 100)
                {
                    o.PercentWidth = 100;
                }
                // Integer arithmetic, so the result is rounded down. Example: 333 * 50 / 100 =
                // 166.
                o.Width = gridWidth * o.PercentWidth / 100;
            }
            return o.Width;
        }

        /// <summary>
        /// Estimated grid width: each column's positive width, else its min width or the default.
        /// Example: widths 100 and 0 with min widths 50 and null, default 120, give 100+120 = 220.
        /// </summary>
        private static int GetGridWidth(IEnumerable<Column> columns)
        {
            var w = 0;
            foreach (var o in columns)
            {
                if (o.Width > 0)
                {
                    w += o.Width;
                }
                else
                {
                    w += o.MinWidth ?? Settings.Grid.ColumnWidth;
                }
            }
            return w;
        }

        /// <summary>
        /// Min width sent to the client: with both set, the smaller of the width and the min width;
        /// with only one set, that one; with neither, the default.
        /// </summary>
        private static int GetMinWidth(Column o)
        {
            if (o.MinWidth != null)
            {
                if (o.Width <= 0)
                {
                    return o.MinWidth.Value;
                }
                return Math.Min(o.Width, o.MinWidth.Value);
            }
            if (o.Width <= 0)
            {
                return Settings.Grid.ColumnWidth;
            }

            return o.Width;
        }

        internal static string ToHg(IEnumerable<HeaderGroup> headerGroups)
        {
            if (headerGroups == null)
            {
                return string.Empty;
            }
            // Only the level and content are sent, and the position in this list is the index that
            // columns refer to.
            return Autil.Serialize(headerGroups.Select(o => new Hg { L = o.Level, C = o.Content }));
        }

        /// <summary>
        /// Serialized to short property names so the settings script stays small; ToColumns reads
        /// back the same shape.
        /// </summary>
        internal static string ToGc(IEnumerable<Column> columns, GridColumnEvalContext cx = null)
        {
            if (columns == null)
            {
                return string.Empty;
            }
            // Materialized once because the list is enumerated twice, for the total width and for
            // the projection.
            var list = columns as IList<Column> ?? columns.ToList();
            // Computed before the projection, since GetWidth writes the computed widths back into
            // the columns.
            var gw = GetGridWidth(list);
            return Autil.Serialize(list.Select(o => new Gc
            {
                I = o.Id,
                P = o.Bind,
                H = o.Header,
                T = o.ClientFormat,
                Ft = o.FooterClientFormat,
                F = o.ClientFormatFunc,
                G = Util.ToBool(o.Groupable),
                S = Util.ToBool(o.Sortable),
                W = GetWidth(o, gw),
                Gd = Util.ToBool(o.Group),
                So = o.SortRank,
                Gk = o.GroupRank,
                Gr = Util.ToBool(o.GroupRemovable),
                Sort = (int)o.Sort,
                O = o.Order,
                Mw = GetMinWidth(o),
                R = o.Resizable,
                Re = Util.ToBool(o.Reorderable),
                Hid = Util.ToBool(o.Hidden),
                Cc = o.CssClass,
                Hcc = o.HeaderCssClass,
                Tag = o.Tag is IEvalGridColumnCfg eval ? eval.EvalCfg(cx) : o.Tag,
                Hg = o.HeaderGroupsIndx,
            }));
        }

        /// <summary>
        /// Returns null for no nests, whereas ToGc and ToHg return an empty string.
        /// </summary>
        internal static string ToNsts(IEnumerable<Nest> nests)
        {
            if (nests == null)
            {
                return null;
            }
            return Autil.Serialize(nests.Select(o => new Nst
            {
                C = o.Name,
                F = o.GetFunc,
                U = o.Url,
                L = Util.ToBool(o.LoadOnce),
                T = Util.ToBool(o.Toggle),
                S = o.Single,
            }));
        }

        internal static GroupHeaderDto ToGh(this GroupHeader input)
        {
            var o = new GroupHeaderDto()
            {
                c = input.Content,
                cl = input.Collapsed,
                i = input.Item,
                ip = input.IgnorePersistence,
                k = input.Key,
            };
            return o;
        }

        /// <summary>
        /// Convert to dto object
        /// </summary>
        internal static GridModelDto<T> ModelToDto<T>(this GridModel<T> input)
        {
            // A is always 1.
            var o = new GridModelDto<T>
            {
                k = input.Key,
                th = input.Th,
                p = input.Page,
                cs = input.Cs,
                fr = input.Fr,
                gc = input.GroupCount,
                ic = input.ItemsCount,
                pc = input.PageCount,
                pgn = input.Pgn,
                ps = input.PageSize,
                tg = input.Tag,
                A = 1,
            };
            // A null Data leaves dt unset.
            if (input.Data != null)
            {
                o.dt = ToGroupViewDto(input.Data);
            }
            return o;
        }

        /// <summary>
        /// Converts the group tree recursively; a group with null Groups gets no child list.
        /// </summary>
        private static GroupViewDto<T> ToGroupViewDto<T>(GroupView<T> o)
        {
            var g = new GroupViewDto<T>()
            {
                it = o.Items,
                f = o.Footer,
                nt = o.Nt,
                h = ToGHeaderDto(o.Header),
            };
            if (o.Groups != null)
            {
                g.gs = o.Groups.Select(ToGroupViewDto).ToArray();
            }
            return g;
        }

        private static GroupHeaderDto ToGHeaderDto(GroupHeader o)
        {
            // A group without a header gives a null header.
            if (o == null)
            {
                return null;
            }
            return new GroupHeaderDto()
            {
                k = o.Key,
                c = o.Content,
                i = o.Item,
                cl = o.Collapsed,
                ip = o.IgnorePersistence
            };
        }
    }

    /// <summary>
    /// GridModel witch all properties as short names needed for sending(a, k, p, e,...)
    /// </summary>
    public class GridModelDto<T>
    {
        /// <summary>
        /// pageCount
        /// </summary>
        public long pc { get; set; }
        /// <summary>
        /// page
        /// </summary>
        public int p { get; set; }
        /// <summary>
        /// dataTree
        /// </summary>
        public GroupViewDto<T> dt { get; set; }

        /// <summary>
        /// custom sort
        /// </summary>
        public string cs { get; set; }

        /// <summary>
        /// custom data
        /// </summary>
        public object tg { get; set; }

        /// <summary>
        /// group count
        /// </summary>
        public int gc { get; set; }

        /// <summary>
        /// is third request?
        /// </summary>
        public int th { get; set; }
        /// <summary>
        /// use page on sort
        /// </summary>
        public int fr { get; set; }
        /// <summary>
        /// clientKey
        /// </summary>
        public string k { get; set; }
        /// <summary>
        /// items count
        /// </summary>
        public long ic { get; set; }
        /// <summary>
        /// page size
        /// </summary>
        public int ps { get; set; }

        /// <summary>
        /// show pager
        /// </summary>
        public bool pgn { get; set; }
        /// <summary>
        /// awesome flag
        /// </summary>
        public int A { get; set; }
    }

    /// <summary>
    /// Holds an set of items and additional information (if paging is enabled) required for the client to display the paging ui.
    /// Returned by default on GetItems
    /// </summary>
    public class GridModel<T>
    {
        /// <summary>
        /// The total number of pages
        /// </summary>
        public long PageCount { get; set; }
        /// <summary>
        /// current page
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Tree with data
        /// </summary>
        public GroupView<T> Data { get; set; }

        /// <summary>
        /// custom sort
        /// </summary>
        public string Cs { get; set; }

        /// <summary>
        /// custom data
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// group count
        /// </summary>
        public int GroupCount { get; set; }

        /// <summary>
        /// is third request?
        /// </summary>
        public int Th { get; set; }
        /// <summary>
        /// use page on sort
        /// </summary>
        public int Fr { get; set; }
        /// <summary>
        /// clientKey
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// items count
        /// </summary>
        public long ItemsCount { get; set; }

        /// <summary>
        /// The number of items on a page
        /// </summary>
        public int PageSize { get; set; }
        /// <summary>
        /// show pager?
        /// </summary>
        public bool Pgn { get; set; }

        /// <summary>
        /// Create an object that contains the minimum set of data used to return the grid model
        /// </summary>
        public GridModelDto<T> ToDto()
        {
            return this.ModelToDto();
        }
    }
}
