/*
 * Extension methods that switch on client grid features and set up inline editors per column. The
 * grid-level methods register a GMod that names a client script function and passes it an
 * anonymous options object. The column-level methods add functions that render an editor in the
 * cell's context into an inline element named after the column's Bind.
 */
using System.Collections.Generic;
using Omu.Awem.Utils;
using Omu.AwesomeMvc;

namespace Omu.Awem.Helpers {
    class GridFilterOpt {
        public string keyupsel { get; set; }
        public bool clearBtns { get; set; }
    }

    /// <summary>
    /// NoContext turns off the context prefixing of Ids done in MovableRows.
    /// </summary>
    public class MoveRowsOpt {
        public string[] Ids { get; set; }
        public string HandleSelector { get; set; }
        public bool NoContext { get; set; }
    }

    public class InlEditOpt
    {
        public string SaveUrl { get; set; }
        public string EditUrl { get; set; }
        public bool OneRow { get; set; }
        public bool? ReloadOnSave { get; set; }
        public bool? RowClickEdit { get; set; }
        public string ClientOpt { get; set; }
        public bool Batch { get; set; }
        public bool AlwaysEdit { get; set; }
        public bool? StopLoad { get; set; }
    }

    public static class GridInlineExtensions {
        public static Grid<T> MovableRows<T>(this Grid<T> grid, MoveRowsOpt opt = null) {
            opt = opt ?? new MoveRowsOpt();
            IEnumerable<string> ids = opt.Ids;
            // When NoContext is false and ids are given, each id gets the page's context prefix,
            // so prefix P and id "row" give "Prow"; null ids pass through as null.
            if (!opt.NoContext && ids != null) {
                var contextPrefix = AweUtil.GetContextPrefix(grid.Awe.Html);
                var contextedIds = new List<string>();
                foreach (var id in ids) {
                    contextedIds.Add(contextPrefix + id);
                }
                ids = contextedIds;
            }
            // The client function receives the ids under "ids" and HandleSelector under "hSel".
            grid.Mod(new GMod { Name = "awem.gridMovRows", Opt = new { ids, hSel = opt.HandleSelector } });
            return grid;
        }


        public static Grid<T> InlEdit<T>(this Grid<T> grid, InlEditOpt opt) {
            // opt must not be null; batch mode turns on row-click editing unless the caller set
            // RowClickEdit, and it changes opt in place.
            if (opt.Batch) {
                opt.RowClickEdit = opt.RowClickEdit ?? true;
            }

            grid.Mod(new GMod { Name = "awem.gridInlineEdit", Opt = new { opt.SaveUrl, opt.EditUrl, opt.OneRow, opt.ReloadOnSave, opt.Batch, opt.RowClickEdit, opt.ClientOpt, opt.AlwaysEdit, opt.StopLoad } });
            return grid;
        }

        #region column      

	    /// <summary>
	    /// InlHiddenId and InlId differ only in the last InlineId argument, which is true here.
	    /// </summary>
	    public static Column InlHiddenId(this Column column, string valProp = null) {
            return column.Mod(o => o.InlineId(valProp, null, true));
        }

        public static Column InlId(this Column column, string valProp = null) {
            return column.Mod(o => o.InlineId(valProp, null, false));
        }

        public static Column InlHidden(this Column column, string valProp = null) {
            return column.Mod(o => o.InlineHidden(valProp));
        }

        public static Column InlReadonly(this Column column) {
            return column.Mod(o => o.InlineReadonly());
        }

        /// <summary>
        /// valProp, when given, replaces the helper's own property as the bound value property.
        /// </summary>
        public static Column Inl(this Column column, IAwePrefHelper helper, string valProp = null) {
            // The cx context is ignored, so the element depends only on helper and valProp.
            return column.Mod(columnCfg => columnCfg.AddInlElmFunc(cx => InlHelperUtil.GetFilterInlElm(helper, valProp)));
        }

        public static Column Inl(this Column column, string format, string valProp = null) {
            return column.Mod(o => o.Inline(format, valProp));
        }

        public static Column InlString(this Column column, TextBoxOpt opt = null) {
			opt = opt ?? new TextBoxOpt();
			// Name comes straight from Bind with no GUID fallback, so the column should be bound.
			var name = column.Bind;
			opt.Name = opt.Name ?? name;
			opt.Placeholder = opt.Placeholder ?? name.SplitByCapLetter();
			column.Mod(columnCfg => columnCfg.AddInlElmFunc(cx => cx.Html.Awe().TextBox(opt).GetFilterInlElm()));
			return column;
		}

        public static Column InlDate(this Column column) {
			var name = column.Bind;
			// The date picker gets month and year selectors; with no option object, its name is
			// always the Bind.
			column.Mod(columnCfg => columnCfg.AddInlElmFunc(cx => cx.Html.Awe().DatePicker(name).ChangeYear().ChangeMonth().GetFilterInlElm()));
			return column;
		}

        /// <summary>
        /// opt is required here, since it is used without a null default.
        /// </summary>
        public static Column InlDropdownList(this Column column, DropdownListOpt opt) {
            var name = column.Bind;
            opt.Name = opt.Name ?? name;
			column.Mod(columnCfg => columnCfg.AddInlElmFunc(cx => cx.Html.Awe().DropdownList(opt).GetFilterInlElm()));
			return column;
		}

        public static Column InlMultiselect(this Column column, MultiselectOpt opt) {
            var name = column.Bind;
            opt.Name = opt.Name ?? name;
			column.Mod(columnCfg => columnCfg.AddInlElmFunc(cx => cx.Html.Awe().Multiselect(opt).GetFilterInlElm()));
			return column;
		}
		#endregion
	}


}
