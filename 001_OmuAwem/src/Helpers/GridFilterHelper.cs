/*
 * Extension methods that attach filter editors to a grid Column through Column.Mod. Each one fills
 * defaults into an editor option object, then registers a function that renders that editor in the
 * grid's context and turns it into a FilterInlElm. Names come from the column's Bind, or a fresh
 * GUID when Bind is null. The operator variants register three elements in order: the editor, a
 * dropdown named with an "Op" suffix, and a clear-all button whose id ends in "clrAll".
 */
using System;
using Omu.Awem.Utils;
using Omu.AwesomeMvc;

namespace Omu.Awem.Helpers
{
	/// <summary>
	/// Shared element settings; FltFormat and the clear-button helpers fill only format, here with
	/// raw HTML markup.
	/// </summary>
	public class InlElm {
		public string format { get; set; }

		public string strFunc { get; set; }
		public string strOpt { get; set; }

		public string modelProp { get; set; }

		public string valProp { get; set; }
	}

	public class FilterElm : InlElm {
		public string type { get; set; }
		public bool? clearBtn { get; set; }
	}

	public class FilterInlElm : InlElm {
		public string type { get; set; }
        public bool? clearBtn { get; set; }
	}


	public static class GridFilterExtensions {
        /// <summary>
        /// With no Bind, each call returns a different GUID, so every method below calls this once
        /// and reuses the result for all its element names.
        /// </summary>
        private static string getName(Column column) {
            return column.Bind ?? Guid.NewGuid().ToString();
        }

		public static Column Flt(this Column column, IAweValHelper helper, string valProp = null) {
			return column.Mod(o => o.Filter(helper, valProp));
		}

        public static Column FltFormat(this Column column, string format) {
            return column.Mod(o => o.AddFilter(new FilterInlElm { format = format }));
        }
        
        /// <summary>
        /// Passes every setting on to the column config's Filter, whose argument order differs from
        /// this signature.
        /// </summary>
        public static Column Flt(this Column column, string valProp = null, FilterType type = FilterType.Default, bool? clearBtn = null, string format = null, string jsFunc = null, string jsFuncArg = null) {
            return column.Mod(o => o.Filter(format, jsFunc, jsFuncArg, clearBtn, valProp, type));
        }

        /// <summary>
        /// The id goes both into the button's attribute and into the awe.fbtn script as is, so it
        /// must hold no quotes.
        /// </summary>
        private static string clrAllBtn(string id) {
            return "<div class='awe-field o-cmped o-op'><button id='" + id + "' type='button' class='awe-btn o-clrAll awe-clrbtn'><i class='awe-icon awe-icon-x'></i></button>" +
                   "<script>awe.fbtn({ id: '" + id + "'});</script></div>";
        }

		public static Column FltClearBtn(this Column column) {
            // The name is taken before Mod so that the button id stays the same each time the
            // element function runs.
            var name = getName(column);

            return column.Mod(columnCfg => {
			    columnCfg.AddFilterElmFunc(cx => new FilterInlElm {
				    format = clrAllBtn(name + "clrAll")
			    });
		    });
		}


		public static Column FltDropdownList(this Column column, DropdownListOpt opt = null) {
			opt = opt ?? new DropdownListOpt();
			var name = getName(column);
			// An explicit opt.Name wins over the column's bind name.
			opt.Name = opt.Name ?? name;

			opt.FilterData();
            // The clear button is on by default only when the caller left it null; an explicit
            // false stays.
            if(opt.ClearBtn == null) opt.ClearBtn = true;

			// The lambda captures this same opt instance, so it is shared with the caller rather
			// than copied.
			column.Mod(columnCfg => columnCfg.AddFilterElmFunc(cx =>
					cx.Html.Awe().DropdownList(opt).GetFilterInlElm()
				)
			);
            
			return column;
		}
		

		public static Column FltMultiselect(this Column column, MultiselectOpt opt = null) {
			opt = opt ?? new MultiselectOpt();
			var name = getName(column);
			opt.Name = opt.Name ?? name;

			opt.FilterData();
			
			column.Mod(columnCfg => 
				columnCfg.AddFilterElmFunc(cx =>
					cx.Html.Awe().Multiselect(opt).GetFilterInlElm()
				)
			);

			return column;
		}


		public static Column FltString(this Column column, TextBoxOpt opt = null) {
			opt = opt ?? new TextBoxOpt();
			var name = getName(column);
			opt.Name = opt.Name ?? name;
			// Unless one is given, the placeholder is the name passed through SplitByCapLetter;
			// for an unbound column this is the GUID name.
			opt.Placeholder = opt.Placeholder ?? name.SplitByCapLetter();
            if (opt.ClearBtn == null) opt.ClearBtn = true;
            // EditorAttr is always set to a search input here, replacing any value from the
            // caller; FltNumericOp keeps a given one instead.
            opt.EditorAttr = new { type = "search" };

			column.Mod(columnCfg => 
				columnCfg.AddFilterElmFunc(cx =>
					cx.Html.Awe().TextBox(opt).GetFilterInlElm()
				)
			);
			return column;
		}
        public static Column FltNumeric(this Column column, NumericInputOpt opt = null) {
			opt = opt ?? new NumericInputOpt();
			var name = getName(column);
			opt.Name = opt.Name ?? name;
			opt.Placeholder = opt.Placeholder ?? name.SplitByCapLetter();
            if (opt.ClearBtn == null) opt.ClearBtn = true;

			column.Mod(columnCfg => 
				columnCfg.AddFilterElmFunc(cx =>
					cx.Html.Awe().NumericInput(opt).GetFilterInlElm()
				)
			);
			return column;
		}

        public static Column FltNumericOp(this Column column, NumericInputOpt opt = null) {
            opt = opt ?? new NumericInputOpt();
            var name = getName(column);
            opt.Name = opt.Name ?? name;
            opt.Placeholder = opt.Placeholder ?? name.SplitByCapLetter();
            // Only defaults EditorAttr; ClearBtn is left as given, since a separate clear-all
            // button is added below.
            opt.EditorAttr = opt.EditorAttr ?? new { type = "search" };

			column.Mod(columnCfg => 
				columnCfg
                    .AddFilterElmFunc(cx =>
                        cx.Html.Awe().NumericInput(opt).GetFilterInlElm()
                    )
                    .AddFilterElmFunc(cx => new DropdownListOpt {
                        Name = name + "Op"
                        , CssClass = "o-op"
                        , DataFunc = "awem.opData"
                    }.Map(o => cx.Html.Awe().DropdownList(o).GetFilterInlElm()))                    
                    .AddFilterElmFunc(cx => new FilterInlElm { format = clrAllBtn(name + "clrAll") })
			);
			return column;
		}

        /// <summary>
        /// Same three-part layout as FltNumericOp, but with a date picker whose placeholder is the
        /// raw name, not split at capitals.
        /// </summary>
        public static Column FltDateOp(this Column column) {
            var name = getName(column);
			column.Mod(columnCfg => 
				columnCfg
                    .AddFilterElmFunc(cx => 
 						cx.Html.Awe().DatePicker(new DatePickerOpt {
                            Name = name 
 							, Placeholder = name
                            , InputAttr = new { type = "search" }
						}).GetFilterInlElm()
                    )
                    .AddFilterElmFunc(cx => new DropdownListOpt {
                        Name = name + "Op"
                        , CssClass = "o-op"
                        , DataFunc = "awem.opData"
                    }.Map(o => cx.Html.Awe().DropdownList(o).GetFilterInlElm()))
                    .AddFilterElmFunc(cx => new FilterInlElm { format = clrAllBtn(name + "clrAll") })
			);
            
            return column;
        }


    }


}
