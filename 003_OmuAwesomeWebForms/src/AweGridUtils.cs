/*
 * Converts grid configuration between server-side types and compact, short-named forms that are
 * serialized for the client. ToColumns parses a serialized column string back into Column objects.
 * ToGc, ToHg and ToNsts go the other way, turning columns, header groups and nests into serialized
 * strings. ModelToDto copies a GridModel into a GridModelDto and walks the GroupView tree
 * recursively, so nested groups and their headers are converted too. Column widths are settled
 * inside ToGc: the grid width is summed first, then percent widths are converted against that sum
 * and written back onto the columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web.Script.Serialization;
using System.Web.Mvc;

namespace Omu.AwesomeWebForms {
    /// <summary>
    /// Client-side shape of GridModel, filled only by ModelToDto; each short-named property mirrors
    /// one GridModel property, and A is always set to 1 there.
    /// </summary>
    public class GridModelDto<T> {
        public long pc { get; set; }
        public int p { get; set; }
        public GroupViewDto dt { get; set; }
        public string cs { get; set; }
        public object tg { get; set; }
        public int gc { get; set; }
        public int th { get; set; }
        public int fr { get; set; }
        public string k { get; set; }
        public long ic { get; set; }
        public int ps { get; set; }
        public bool pgn { get; set; }
        public int A { get; set; }
        public string updateCfg { get; set; }
    }

    public class GridModel<T> {
        public long PageCount { get; set; }
        public int Page { get; set; }
        public GroupView Data { get; set; }
        public string Cs { get; set; }
        public object Tag { get; set; }
        public int GroupCount { get; set; }
        public int Th { get; set; }
        public int Fr { get; set; }
        public string Key { get; set; }
        public long ItemsCount { get; set; }
        public int PageSize { get; set; }
        public bool Pgn { get; set; }
        /// <summary>
        /// Delegates to AweGridUtils.ModelToDto, so Data is converted recursively and a null Data
        /// leaves dt null.
        /// </summary>
        public GridModelDto<T> ToDto() {
            return AweGridUtils.ModelToDto(this);
        }
        public string UpdateCfg { get; set; }
    }

    internal static class AweGridUtils {
        internal static Column[] ToColumns(this string gcStr) {
            // An empty or whitespace string yields null, not an empty array.
            if (string.IsNullOrWhiteSpace(gcStr)) return null;
            // Each deserialized entry is copied field by field onto a new Column; its int flags
            // become bools through Util.IntToBool and Sort is cast to the Sort enum.
            var shortColumns = Autil.Deserialize<Gc[]>(gcStr);

            var list = new List<Column>();
            foreach (var col in shortColumns) {
                var column = new Column {
                    Id = col.I,
                    Bind = col.P,
                    Header = col.H,
                    ClientFormat = col.T,
                    FooterClientFormat = col.Ft,
                    ClientFormatFunc = col.F,
                    Groupable = Util.IntToBool(col.G),
                    Sortable = Util.IntToBool(col.S),
                    Group = Util.IntToBool(col.Gd),
                    SortRank = col.So,
                    GroupRank = col.Gk,
                    GroupRemovable = Util.IntToBool(col.Gr),
                    Sort = (Sort)col.Sort,
                    Order = col.O,
                    Hidden = Util.IntToBool(col.Hid),
                    CssClass = col.Cc,
                    HeaderCssClass = col.Hcc,
                    Width = col.W,
                    Grow = col.Grow,
                    MinWidth = col.Mw,
                    Resizable = col.R,
                    Reorderable = Util.IntToBool(col.Re),
                    Tag = col.Tag
                };

                list.Add(column);
            }
            return list.ToArray();
        }

        static int GetWidth(Column o, int gridWidth) {
            // Only a column with no explicit Width and a positive PercentWidth is converted, and
            // the result is stored on the column, so later calls return the stored Width. Example:
            // gridWidth 800 and PercentWidth 25 give 800 * 25 / 100 = 200; PercentWidth 150 is
            // first clamped to 100.
            if (o.Width == 0 && o.PercentWidth > 0) {
                if (o.PercentWidth > 100) o.PercentWidth = 100;
                o.Width = gridWidth * o.PercentWidth / 100;
            }
            return o.Width;
        }

        /// <summary>
        /// Sums each column's explicit width, else its MinWidth or the default column width, so a
        /// column with Width 100 and MinWidth 50 adds 100.
        /// </summary>
        static int GetGridWidth(IEnumerable<Column> columns) {
            var total = 0;
            foreach (var col in columns) {
                // Percent-width columns still have Width 0 here, because GetWidth runs only after
                // this sum is taken, so they count as their MinWidth or the default.
                if (col.Width > 0) total += col.Width;
                else total += col.MinWidth > 0 ? col.MinWidth : Settings.Grid.ColumnWidth;
            }
            return total;
        }

        /// <summary>
        /// Returns the smaller of Width and MinWidth when both are set, else Width, else MinWidth.
        /// Example: Width 100 and MinWidth 150 give 100; Width 0 and MinWidth 0 give 0.
        /// </summary>
        public static int GetMinWidth(Column column) {
            if (column.Width > 0)
                return column.MinWidth > 0 ? Math.Min(column.Width, column.MinWidth) : column.Width;
            else
                return column.MinWidth;
        }

        internal static string ToHg(this IEnumerable<HeaderGroup> headerGroups) {
            // A null sequence serializes to an empty string.
            if (headerGroups == null) return string.Empty;
            var hg = headerGroups.Select(o => new Hg {
                L = o.Level,
                C = o.Content,
                Cc = o.CssClass
            });
            return Autil.Serialize(hg);
        }

        internal static string ToGc(this IEnumerable<Column> columns, GridColumnEvalContext cx = null) {
            if (columns == null) return string.Empty;
            // Materialized once because the columns are enumerated twice, first for the width sum
            // and then for the projection.
            var cols = columns as IList<Column> ?? columns.ToList();

            // The total has to be taken before the lazy Select below runs, since GetWidth changes
            // Width on percent columns while the result is being serialized.
            var gw = GetGridWidth(cols);

            var gcs = cols.Select(o => new Gc {
                I = o.Id,
                P = o.Bind,
                H = o.Header,
                T = o.ClientFormat,
                Ft = o.FooterClientFormat,
                F = o.ClientFormatFunc,
                G = Util.ToBool(o.Groupable),
                S = Util.ToBool(o.Sortable),
                W = GetWidth(o, gw),
                Grow = o.Grow,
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
                Tag = evalTag(o.Tag, cx),
                Hg = o.HeaderGroupsIndx
            });
            return Autil.Serialize(gcs);
        }
        /// <summary>
        /// A null tag stays null, and a tag that is not IEvalGridColumnCfg passes through
        /// unchanged. Otherwise the tag is replaced by the result of its EvalCfg, which receives cx
        /// even when it is null.
        /// </summary>
        internal static object evalTag(object obj, GridColumnEvalContext cx) {
            if (obj == null) return null;
            var tagEval = obj as IEvalGridColumnCfg;
            if (tagEval == null) return obj;
            return tagEval.EvalCfg(cx);
        }

        internal static string ToNsts(this IEnumerable<Nest> nests) {
            // Unlike ToHg and ToGc, a null sequence yields null rather than an empty string.
            if (nests == null) return null;
            var nsts = nests.Select(o => new Nst {
                C = o.Name,
                F = o.GetFunc,
                U = o.Url,
                L = Util.ToBool(o.LoadOnce),
                T = Util.ToBool(o.Toggle),
                S = o.Single
            }
            );
            return Autil.Serialize(nsts);
        }

        internal static GridModelDto<T> ModelToDto<T>(this GridModel<T> input) {
            var ret = new GridModelDto<T> {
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
                updateCfg = input.UpdateCfg,
                A = 1
            };

            // A null Data leaves dt unset instead of producing an empty group.
            if (input.Data != null) ret.dt = ToGroupViewDto(input.Data);

            return ret;
        }

        private static GroupViewDto ToGroupViewDto(GroupView o) {
            var ret = new GroupViewDto {
                it = o.Items,
                f = o.Footer,
                nt = o.Nt,
                h = ToGHeaderDto(o.Header)
            };
            // Recurses into each subgroup; a null Groups leaves gs null.
            if (o.Groups != null)
                ret.gs = o.Groups.Select(ToGroupViewDto).ToArray();

            return ret;
        }

        private static GroupHeaderDto ToGHeaderDto(GroupHeader o) {
            // Groups without a header map to a null header.
            if (o == null) return null;

            var ret = new GroupHeaderDto {
                k = o.Key,
                c = o.Content,
                i = o.Item,
                cl = o.Collapsed,
                ip = o.IgnorePersistence,
                gkey = o.Gkey
            };
            return ret;
        }
    }

    internal class Nst {
        public string U { get; set; }
        public string F { get; set; }
        public string C { get; set; }
        public int L { get; set; }
        public int T { get; set; }
        public bool S { get; set; }
    }

    /// <summary>
    /// Carried through ToGc into each column tag's EvalCfg call.
    /// </summary>
    public class GridColumnEvalContext {
        public HtmlHelper Html { get; set; }
        public List<string> Mods { get; set; }
    }
}
