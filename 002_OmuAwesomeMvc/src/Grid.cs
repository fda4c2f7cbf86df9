using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace Omu.AwesomeMvc
{
    public class Grid<T> : AwesomeHelperBase, IAwesomeHelperParent<Grid<T>>
    {
        private IList<string> mods = new List<string>();
        private string url;
        private IList<Column> columns;
        private IList<HeaderGroup> headerGroups;
        private IEnumerable<Nest> nests;
        private string clientKey;
        private string prefix;
        private bool sendColumns;
        private bool groupable;
        private bool sortable;
        private bool resizable;
        private bool reorderable;
        private bool groupRemovable;
        private bool? showGroupBar;
        private bool singleColumnSort;
        internal string[] parameterFunc;
        private int width;
        private int percentWidth;
        private int height;
        private int minHeight;
        private bool showGroupedColumn;
        private bool showFooter;
        private bool showHeader;
        private string groupBarText;
        private string persistenceKey;
        private Persistence persistence = Omu.AwesomeMvc.Persistence.View;
        private Persistence columnsPersistence;
        private bool loadOnParentChange;
        private bool load = true;
        private string rowClassClientFormat;
        private readonly IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        private readonly IDictionary<string, object> parameters = new Dictionary<string, object>();
        private object htmlAttributes;
        private IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        private IDictionary<string, object> htmlAttrs;
        private bool collapseOnHeaderClick;
        private bool page1OnSort;
        private string cssClass;
        private int pageSize = 10;
        private bool? paging;
        private string dateFormat = Autil.CurrentShortDatePattern();
        private readonly IList<Action<Grid<T>>> _beforeRenderFuncs = new List<Action<Grid<T>>>();
        private int columnWidth = Settings.Grid.ColumnWidth;
        private SelectionType selectionType;
        private string filterSelector;
        private object tag;
        private string dataFunc;

        public Grid(AweInfo aweInfo) : base(aweInfo)
        {
            // Settings are read first so that the default group bar text from Settings.GetText can
            // override the configured one.
            this.ReadSettings(typeof(Settings.Grid));
            if (Settings.GetText != null)
            {
                // A null text from GetText leaves the value that ReadSettings gave unchanged.
                Setv(ref groupBarText, Settings.GetText("Grid", "GroupBarText"));
            }
            // Taken from the view context so ids stay unique inside nested templates; Prefix can
            // replace it later.
            prefix = AweUtil.GetContextPrefix(aweInfo.Html);
        }

        /// <summary>
        /// Assigns only non-null values, so a null never wipes an existing setting.
        /// </summary>
        private static void Setv(ref string s, string s1)
        {
            if (s1 != null)
            {
                s = s1;
            }
        }

        /// <summary>
        /// custom data
        /// </summary>
        public Grid<T> Tag(object o)
        {
            // Stored as given and later serialized with ToJson into the "tag" entry of the client
            // settings.
            tag = o;
            return this;
        }

        /// <summary>
        /// Get the grid columns.
        /// </summary>
        public IList<Column> GetColumns()
        {
            return columns;
        }
        /// <summary>
        /// Get the CSS classes added to the grid.
        /// </summary>
        public IList<string> GetMods()
        {
            return mods;
        }

        /// <summary>
        /// Functions that will call before the rendering process starts, allowing changing the model parameters
        /// </summary>
        public IList<Action<Grid<T>>> BeforeRenderFuncs => _beforeRenderFuncs;

        /// <summary>
        /// Set the grid mods (css classes e.g. 'awe-cond')
        /// </summary>
        /// <param name="o">mods list</param>
        public Grid<T> Mod(params string[] o)
        {
            // Replaces the whole list rather than appending, so only the last Mod call counts.
            mods = new List<string>(o);
            return this;
        }
        /// <summary>
        /// Set the minimum width of the grid columns.
        /// </summary>
        /// <param name="o">the width</param>
        public Grid<T> ColumnWidth(int o)
        {
            columnWidth = o;
            return this;
        }
        /// <summary>
        /// Set a client key that will be added to the data sent with each request.
        /// This is useful if you want to have multiple grids on the same page and process them differently at the server.
        /// <seealso cref="RequestExtensions.GetClientKey(HttpRequest)"/>
        /// </summary>
        /// <param name="o">the client key</param>
        public Grid<T> ClientKey(string o)
        {
            clientKey = o;
            return this;
        }

        /// <summary>
        /// column list is passed to the server when data is requested
        /// </summary>
        /// <param name="o">the flag</param>
        public Grid<T> SendColumns(bool o)
        {
            sendColumns = o;
            return this;
        }

        /// <summary>
        /// Set the grid html attributes.
        /// <seealso cref="HtmlAttributes(IDictionary{string, object})"/>
        /// <seealso cref="Attr"/>
        /// </summary>
        /// <param name="o">html attributes</param>
        public Grid<T> HtmlAttributes(object o)
        {
            htmlAttributes = o;
            return this;
        }

        /// <summary>
        /// Set the grid html attributes.
        /// <seealso cref="HtmlAttributes(object)"/>
        /// <seealso cref="Attr"/>
        /// </summary>
        /// <param name="o">html attributes</param>
        public Grid<T> HtmlAttributes(IDictionary<string, object> o)
        {
            // Replaces the dictionary; it is merged with the object attributes in Render, and the
            // entries added through Attr are merged on top.
            dictHtmlAttributes = o;
            return this;
        }

        /// <summary>
        /// Add an html attribute for the grid
        /// <seealso cref="HtmlAttributes(IDictionary{string, object})"/>
        /// <seealso cref="HtmlAttributes(object)"/>
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">attribute value</param>
        public Grid<T> Attr(string name, object value)
        {
            if (htmlAttrs == null)
            {
                htmlAttrs = new Dictionary<string, object>();
            }
            // Dictionary.Add throws on a duplicate name, so the same attribute cannot be set twice
            // through Attr.
            htmlAttrs.Add(name, value);
            return this;
        }

        /// <summary>
        /// Set the grid CSS classes.
        /// The classes are added to the class attribute besides 'awe-grid'
        /// <seealso cref="HtmlAttributes(IDictionary{string, object})"/>
        /// <seealso cref="Attr"/>
        /// </summary>
        /// <param name="s">the css classes</param>
        public Grid<T> CssClass(string s)
        {
            cssClass = s;
            return this;
        }

        /// <summary>
        /// Set the number of rows on a page.
        /// </summary>
        /// <param name="o">the number of rows</param>
        public Grid<T> PageSize(int o)
        {
            pageSize = o;
            return this;
        }
        /// <summary>
        /// Enable paging (if there are more rows than pageSize the grid displays a pager to split the rows on multiple pages)
        /// </summary>
        /// <param name="o">flag</param>
        public Grid<T> Paging(bool o)
        {
            paging = o;
            return this;
        }

        /// <summary>
        /// Load the grid on parent change. If false it will only clear the grid.
        /// </summary>
        /// <param name="o">the flag</param>
        public Grid<T> LoadOnParentChange(bool o)
        {
            loadOnParentChange = o;
            return this;
        }

        /// <summary>
        /// Request data on init
        /// </summary>
        public Grid<T> Load(bool o)
        {
            load = o;
            return this;
        }

        /// <summary>
        /// Set a javascript that will return a css class to be aplied to a row. The javascript has the row, the model item and the index as parameters.
        /// E.g.: '$(row).addClass(m.className)' or '$(row).addClass("my-css-class")'
        /// </summary>
        /// <param name="o">js</param>
        public Grid<T> RowClassClientFormat(string o)
        {
            rowClassClientFormat = o;
            return this;
        }
        /// <summary>
        /// Enable/disable the collapse/expand when a header is clicked.
        /// </summary>
        /// <param name="o">the flag</param>
        public Grid<T> CollapseOnHeaderClick(bool o)
        {
            collapseOnHeaderClick = o;
            return this;
        }
        /// <summary>
        /// go to page one on sort
        /// </summary>
        /// <param name="o">the flag</param>
        public Grid<T> Page1OnSort(bool o)
        {
            page1OnSort = o;
            return this;
        }

        /// <summary>
        /// Set the grid date format.
        /// e.g. "MM/dd/yyyy"
        /// </summary>
        public Grid<T> DateFormat(string o)
        {
            dateFormat = o;
            return this;
        }
        /// <summary>
        /// Set grid persistence.
        /// </summary>
        /// <param name="o">the persistence</param>
        /// <seealso cref="Omu.AwesomeMvc.Persistence"/>
        public Grid<T> Persistence(Persistence o)
        {
            persistence = o;
            return this;
        }
        /// <summary>
        /// Set columns persistence.
        /// </summary>
        /// <param name="o">the columns persistence</param>
        public Grid<T> ColumnsPersistence(Persistence o)
        {
            columnsPersistence = o;
            return this;
        }
        /// <summary>
        /// Persistence key.
        /// </summary>
        /// <param name="o">persistenceKey string</param>
        public Grid<T> PersistenceKey(string o)
        {
            persistenceKey = o;
            return this;
        }

        /// <summary>
        /// show / hide header
        /// </summary>
        /// <param name="o">the flag</param>
        public Grid<T> ShowHeader(bool o)
        {
            showHeader = o;
            return this;
        }

        /// <summary>
        /// show / hide footer (contains ajax loader / reload button, and the pager)
        /// </summary>
        /// <param name="o">the flag</param>
        public Grid<T> ShowFooter(bool o)
        {
            showFooter = o;
            return this;
        }
        /// <summary>
        /// Set group bar text.
        /// </summary>
        /// <param name="o">the message</param>
        public Grid<T> GroupBarText(string o)
        {
            groupBarText = o;
            return this;
        }
        /// <summary>
        /// Enable/disable the column with group headers.
        /// </summary>
        /// <param name="o">the flag</param>
        public Grid<T> ShowGroupedColumn(bool o)
        {
            showGroupedColumn = o;
            return this;
        }

        /// <summary>
        /// Set the grid min height in pixels.
        /// </summary>
        /// <param name="o">the min height</param>
        public Grid<T> MinHeight(int o)
        {
            minHeight = o;
            return this;
        }
        /// <summary>
        /// Set the grid height in pixels.
        /// </summary>
        /// <param name="o">the height</param>
        public Grid<T> Height(int o)
        {
            height = o;
            return this;
        }

        /// <summary>
        /// Sets the grid width as a percent of the viewport width.
        /// </summary>
        /// <param name="o">the width</param>
        public Grid<T> PercentWidth(int o)
        {
            percentWidth = o;
            return this;
        }

        /// <summary>
        /// Sets the grid width in pixels.
        /// </summary>
        /// <param name="o">the width</param>
        public Grid<T> Width(int o)
        {
            width = o;
            return this;
        }
        /// <summary>
        /// The id of the parent element.
        /// </summary>
        /// <param name="parentId">jQuery selector string</param>
        /// <param name="alias">name of the parameter submitted to the server containing the parent value</param>
        /// <param name="loadOnChange">indicates if the helper will be loaded when the parent changes</param>
        public Grid<T> Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            Util.AddParentByStr(ai.Html, parents, parentId, alias, loadOnChange, context);
            return this;
        }

        /// <summary>
        /// The id of the parent element.
        /// </summary>
        /// <typeparam name="TReturn">the return type of the property</typeparam>
        /// <param name="parentId">expression pointing to the id property</param>
        /// <param name="alias">name of the parameter submitted to the server containing the parent value</param>
        /// <param name="loadOnChange">indicates if the helper will be loaded when the parent changes</param>
        public Grid<T> Parent<TReturn>(System.Linq.Expressions.Expression<Func<T, TReturn>> parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            Util.AddParentSt(ai.Html, parents, parentId, alias, loadOnChange, context);
            return this;
        }
        /// <summary>
        /// Set a parameter that will be sent when getting the grid data.
        /// </summary>
        /// <param name="name">name of the parameter</param>
        /// <param name="value">value</param>
        public Grid<T> Parameter(string name, object value)
        {
            // Dictionary.Add throws on a duplicate name, and Render adds "pageSize" and "paging"
            // itself, so passing either name here makes rendering throw.
            parameters.Add(name, value);
            return this;
        }

        /// <summary>
        /// Set javascript functions that return additional parameters.
        /// Each function should look like this "function(kvps) {kvps.push({name: '<param_name>', value: 'value'})}"
        /// <seealso cref="AwesomeExtensions.GetQueryParams"/>
        /// </summary>
        /// <param name="jsfunc">javascript functions</param>
        public Grid<T> ParameterFunc(params string[] jsfunc)
        {
            parameterFunc = jsfunc;
            return this;
        }

        /// <summary>
        /// Indicates if the groups can removed (by pressing the remove button in the grouping bar)
        /// </summary>
        public Grid<T> GroupRemovable(bool o)
        {
            groupRemovable = o;
            return this;
        }

        /// <summary>
        /// Disallow sorting on multiple columns.
        /// </summary>
        public Grid<T> SingleColumnSort(bool o = true)
        {
            singleColumnSort = o;
            return this;
        }

        /// <summary>
        /// Set to true to display the grouping bar, otherwise to false.
        /// </summary>
        public Grid<T> ShowGroupBar(bool o)
        {
            showGroupBar = o;
            return this;
        }

        /// <summary>
        /// Default value for Column.Groupable
        /// </summary>
        public Grid<T> Groupable(bool o)
        {
            groupable = o;
            return this;
        }

        /// <summary>
        /// Default value for Column.Sortable
        /// </summary>
        public Grid<T> Sortable(bool o)
        {
            sortable = o;
            return this;
        }

        /// <summary>
        /// Grid columns can be rearranged by drag and drop.
        /// Default value for Column.Reorderable
        /// </summary>
        public Grid<T> Reorderable(bool o = true)
        {
            reorderable = o;
            return this;
        }

        /// <summary>
        /// Grid columns can be resized by draging one side of a header
        /// Default value for Column.Resizable
        /// </summary>
        public Grid<T> Resizable(bool o = true)
        {
            resizable = o;
            return this;
        }

        /// <summary>
        /// Set service url (by default it's [c]/GetItems)
        /// </summary>
        public Grid<T> Url(string o)
        {
            url = o;
            return this;
        }

        /// <summary>
        /// Javascript function that will be used to request the data. The function receives the query and a callback to be called with the data that will be processed and loaded.
        /// </summary>
        public Grid<T> DataFunc(string o)
        {
            dataFunc = o;
            return this;
        }

        /// <summary>
        /// Set the columns.
        /// </summary>
        public Grid<T> Columns(params Column[] o)
        {
            // Columns keep the order given here only until Render, which sorts them by Order.
            columns = o;
            return this;
        }

        /// <summary>
        /// Set the header groups.
        /// </summary>
        public Grid<T> HeaderGroups(params HeaderGroup[] o)
        {
            headerGroups = o;
            return this;
        }

        /// <summary>
        /// Set the nests.
        /// </summary>
        public Grid<T> Nests(params Nest[] o)
        {
            nests = o;
            return this;
        }

        /// <summary>
        /// Set the prefix.
        /// </summary>
        public Grid<T> Prefix(string s)
        {
            prefix = s;
            return this;
        }

        /// <summary>
        /// Set the row selection type.
        /// </summary>
        public Grid<T> Selectable(SelectionType o = SelectionType.Multicheck, string filterSel = "")
        {
            // The filter selector is stored with the selection type, and an empty string is sent
            // as is.
            selectionType = o;
            filterSelector = filterSel;
            return this;
        }

        /// <summary>
        /// Render changes the grid's own state, adding to parameters and filling column defaults,
        /// so calling it twice on one instance throws on the duplicate "pageSize" key.
        /// </summary>
        internal override string Render()
        {
            // Page size and paging are sent both as request parameters and, for page size, in the
            // client settings as "ps".
            parameters.Add("pageSize", pageSize);
            if (paging != null)
            {
                parameters.Add("paging", paging);
            }
            // Empty arrays replace null so the LINQ calls below and in CheckHeaderGroups do not
            // get a null source.
            if (columns == null)
            {
                columns = new Column[0];
            }
            if (nests == null)
            {
                nests = new Nest[0];
            }
            // A default url is built only when no dataFunc is given, because a dataFunc replaces
            // the url request. Example: Prop "Orders" gives the action GetItems on the
            // "OrdersGrid" controller.
            if (string.IsNullOrWhiteSpace(url) && dataFunc == null)
            {
                url = Autil.Action(ai, "GetItems", ai.Prop + "Grid", null);
            }

            // Columns were made non-null above, so in practice the else branch always runs.
            if (columns == null)
            {
                showGroupBar ??= false;
            }
            else
            {
                // Sorted by Order before the defaults are filled, so the column ids set later
                // follow this order.
                columns = columns.OrderBy(o => o.Order).ToArray();
                foreach (var col in columns)
                {
                    // Per-column values left null take the grid-wide defaults, and explicit column
                    // settings win.
                    col.Groupable ??= groupable;
                    col.Sortable ??= sortable;
                    col.Reorderable ??= reorderable;
                    col.Resizable ??= resizable;
                    col.GroupRemovable ??= groupRemovable;

                    col.MinWidth ??= columnWidth;

                    // disable grouping and sorting for columns present in the grid but without a bind property
                    if (string.IsNullOrWhiteSpace(col.Bind))
                    {
                        col.Groupable = false;
                        col.Sortable = false;
                    }
                }
                // Unless set explicitly, the group bar shows only when at least one column can be
                // grouped, and it is hidden when there are none.
                showGroupBar ??= columns.Any(o => o.Groupable == true);
            }

            // must be after showGroupBar
            foreach (var func in _beforeRenderFuncs)
            {
                func(this);
            }

            // Must run before ToGc, because it fills HeaderGroupsIndx, which is serialized as each
            // column's "Hg".
            CheckHeaderGroups();
            IDictionary<string, string> attrs = htmlAttributes.GetHtmlAttributesDictionary(dictHtmlAttributes);
            attrs = attrs.Merge(htmlAttrs);
            // A pixel width takes precedence, so a percent width is dropped when both are set.
            if (width > 0)
            {
                percentWidth = 0;
            }

            string style = "";
            if (width > 0)
            {
                style += "width:" + width + "px;";
            }
            if (percentWidth > 0)
            {
                style += "width:" + percentWidth + "%;";
            }
            attrs.AddOrMergeVal("style", style);
            // An id given in the html attributes is kept; attrs["id"] below relies on an id always
            // being present.
            attrs.AddIfLacks("id", AinfUtil.GetId(ai, ai.Prop, prefix));
            attrs.AddOrMergeVal("class", "awe-grid");
            attrs.AddOrMergeVal("class", cssClass);
            // The class tells whether the grid has a fixed height ("awe-hh") or sizes to its
            // content ("awe-nh").
            attrs.AddOrMergeVal("class", height > 0 ? "awe-hh" : "awe-nh");

            // needed for some features (grouping)
            AweUtil.SetColumnsIds(columns);

            var par = new Jb("grid")
                .Adds("type", "grid")
                .Adds("url", url)
                .Add("columns", AweGridUtils.ToGc(columns, new GridColumnEvalContext { Html = ai.Html, Mods = mods.ToList() }))
                .Add("hg", AweGridUtils.ToHg(headerGroups))
                .Add("nsts", AweGridUtils.ToNsts(nests))
                .Adds("i", attrs["id"])
                .AddBool("s", singleColumnSort)
                .AddBool("sh", showHeader)
                .Add("data", Util.ToData(parents))
                .Add("pars", Util.ToParams(parameters))
                .AddBool("sgc", showGroupedColumn)
                .Adds("gbt", groupBarText)
                .AddInt("h", height)
                .AddInt("mh", minHeight)
                .Adds("F", JQueryDate.ConvertDateFormat(dateFormat))
                .Adds("pk", persistenceKey)
                .Adds("ck", clientKey)
                .AddInt("prs", (int)persistence)
                .AddInt("cps", (int)columnsPersistence)
                .AddBool("cohc", collapseOnHeaderClick)
                .AddBool("p1", page1OnSort)
                .Adds("rcf", rowClassClientFormat)
                .AddBool("lpc", loadOnParentChange)
                .AddBool("l", load)
                .AddInt("cw", columnWidth)
                .AddInt("st", (int)selectionType)
                .Adds("fs", filterSelector)
                .AddInt("ps", pageSize)
                .AddBool("sc", sendColumns)
                .F("parf", parameterFunc)
                .F("md", mods.ToArray())
                .F("df", dataFunc)
                .Add("tag", tag.ToJson());

            // Safe to read Value here because showGroupBar was set in the column branch above
            // unless a callback set it back to null.
            var groupbar = (showGroupBar.Value ? "<div class='awe-groupbar'></div>" : "");
            var footer = showFooter ? "<div class='awe-footer'><div class='awe-relbox'><button type='button' class='awe-btn awe-reload'><span class='awe-reload-ico'></span></button><span class='awe-gblc'></span></div><div class='awe-pager'></div></div>" : "";
            var header = showHeader ? "<div class='awe-header'><div class='awe-hcon'><div class='awe-colw'><table><colgroup></colgroup><tbody class='awe-hrow'></tbody></table></div></div></div>" : "";
            var groupedColumn = "<div class='awe-gfc'><div class='awe-tablc'><div class='awe-tablw'><table class='awe-table'><colgroup></colgroup><tbody class='awe-tbody'></tbody></table></div></div></div>";
            var table = "<div class='awe-content awe-tablc'><div class='awe-tablw'><table class='awe-table'><colgroup></colgroup><tbody class='awe-tbody'></tbody></table></div></div>";
            var mcontent = "<div class='awe-mcontent'>" + groupedColumn + table + "</div>";
            var resizeHandle = "<div class='awe-reh' style='display:none;'><span class='awe-spindown-ico'></span><span class='awe-spinup-ico'></span></div>";

            // The settings script comes right after the grid div, so the element exists when it
            // runs.
            return $"<div {attrs.DictToHtmlAttr()}>{groupbar}{header}{mcontent} {footer}{resizeHandle}</div>{par}";
        }

        /// <summary>
        /// Turns named header group ids into indexes and checks that every column with header
        /// groups has one group at Level 0.
        /// </summary>
        private void CheckHeaderGroups()
        {
            // No column uses header groups, so a missing HeaderGroups list is allowed.
            if (columns.All(o => o.HeaderGroupsIndx == null && o.HeaderGroups == null))
            {
                return;
            }

            if (headerGroups == null)
            {
                throw new ArgumentNullException($"HeaderGroups for Grid [{Awe.Prop}] is not set, but it has columns that use HeaderGroups");
            }
            var headerGroupList = headerGroups.ToList();
            foreach (var column in columns.Where(o => o.HeaderGroups != null))
            {
                var l = new List<int>();
                foreach (var id in column.HeaderGroups)
                {
                    // An id with no match gives -1, which the index check below rejects.
                    var ind = headerGroupList.FindIndex(o => o.Id == id);
                    l.Add(ind);
                }
                // Named HeaderGroups replace any indexes that were set directly on the column.
                column.HeaderGroupsIndx = l.ToArray();
            }
            var leaf = new List<HeaderGroup>();
            foreach (var column in columns)
            {
                if (column.HeaderGroupsIndx != null && column.HeaderGroupsIndx.Length != 0)
                {
                    foreach (var i in column.HeaderGroupsIndx)
                    {
                        if (i < 0 || headerGroups.Count <= i)
                        {
                            throw new Exception($"Grid [{Awe.Prop}] doesn't have a HeaderGroup with index [{i}] as set in column [{column.Bind}]");
                        }
                        leaf.Add(headerGroups[i]);
                    }
                    // The level check looks only at this column's groups, because the leaf list is
                    // cleared after each column.
                    if (leaf.FirstOrDefault(o => o.Level == 0) == null)
                    {
                        throw new Exception($"Columns with HeaderGroups are required to have one HeaderGroup with Level = 0; Grid [{Awe.Prop}] Column [{column.Bind}]");
                    }
                    leaf.Clear();
                }
            }
        }
    }
}
