/*
 * Grid<T> is a fluent builder: each setter stores its argument in a private field and returns the
 * same instance, so calls chain in any order before Render. Render fills defaults, pushes
 * grid-level flags onto columns that leave them null, runs the BeforeRenderFuncs, checks column
 * header group references, builds the HTML attributes, and serializes the configuration into a Jb
 * object under short keys. It then returns the wrapper markup with the script, or, in UpdateCfg
 * mode, only the Jb function argument. GridParams holds paging, sorting and grouping values with
 * defaults for page size and paging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Linq.Expressions;

namespace Omu.AwesomeWebForms
{
    public class Grid<T> : AwesomeHelperBase, IAwesomeHelperParent<Grid<T>>
    {
        private string url;
        /// <summary>
        /// Set by UpdateCfg; it makes pro return 0 and makes Render return only the Jb function
        /// argument instead of markup.
        /// </summary>
        private bool replace;
        private IList<Column> columns;
        private IList<HeaderGroup> headerGroups;
        private IEnumerable<Nest> nests;
        private string clientKey;
        /// <summary>
        /// Encoding is on unless Encode(false) is called; it is sent inverted under the key "nenc".
        /// </summary>
        private bool encode = true;
        private string prefix;
        private bool sendColumns;
        private bool groupable;
        private bool sortable;
        private bool resizable;
        private bool reorderable;
        private bool groupRemovable;
        /// <summary>
        /// Null means "derive it": Render sets it from whether any column ends up groupable, and if
        /// there are no columns it stays null and the group bar is still rendered.
        /// </summary>
        private bool? showGroupBar;
        private bool singleColumnSort;
        internal string[] parameterFunc;
        private int width;
        /// <summary>
        /// Render zeroes this whenever width is positive, so a pixel width always wins over a
        /// percent width.
        /// </summary>
        private int percentWidth;
        private int height;
        private int minHeight;
        private bool showGroupedColumn;
        private bool showFooter;
        private bool showHeader;
        private string groupBarText;
        private string persistenceKey;
        private bool loadOnParentChange;
        private string rowClassClientFormat;
        private object htmlAttributes;
        private IDictionary<string, object> htmlAttrs;
        private bool collapseOnHeaderClick;
        private bool page1OnSort;
        /// <summary>
        /// Mods hold names sent as an array under "md", while nmods hold GMod objects serialized
        /// separately under "nmods"; both only grow through the Mod overloads.
        /// </summary>
        private List<String> mods = new List<string>();
        private List<GMod> nmods = new List<GMod>();
        private string cssClass;
        private int? pageSize;
        private bool? paging;
        private int? page;
        private SelectionType selectionType;
        private string filterSelector;
        private object tag;

        /// <summary>
        /// Filled by Util.AddParentByStr and Util.AddParentSt and handed to Util.AddCommon in
        /// Render.
        /// </summary>
        private readonly IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        /// <summary>
        /// A Dictionary, so adding the same name twice throws ArgumentException; Render itself adds
        /// "paging" when Paging was called, which clashes with a user parameter named "paging".
        /// </summary>
        private readonly IDictionary<string, object> parameters = new Dictionary<string, object>();
        private Persistence persistence = AwesomeMvc.Persistence.View;
        private int columnWidth = Settings.Grid.ColumnWidth;
        private bool load = true;
        private IDictionary<string, object> props = new Dictionary<string, object>();
        private IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        private readonly IList<Action<Grid<T>>> beforeRenderFuncs = new List<Action<Grid<T>>>();
        /// <summary>
        /// Markup inserted twice by Render, once in the grouped-column wrapper and once in the main
        /// content wrapper.
        /// </summary>
        private string contentStr = "<table class=\"awe-table\"><colgroup></colgroup><tbody class=\"awe-tbody awe-itc\"></tbody></table>";
        private string dataFunc;

        /// <summary>
        /// Field initializers run first, then ReadSettings, then the group bar text from
        /// Settings.GetText if that returns non-null, and finally the default prefix from the view
        /// context.
        /// </summary>
        public Grid(AweInfo aweInfo)
            : base(aweInfo)
        {
            this.ReadSettings(typeof(Settings.Grid));
            if (Settings.GetText != null)
            {
                Setv(ref groupBarText, Settings.GetText("Grid", "GroupBarText"));
            }
            prefix = AweUtil.GetContextPrefix(aweInfo.Html);
        }

        /// <summary>
        /// Assigns only a non-null value, so a null text from Settings.GetText keeps the current
        /// group bar text.
        /// </summary>
        private static void Setv(ref string s, string s1)
        {
            if (s1 != null)
            {
                s = s1;
            }
        }

        /// <summary>
        /// Encode(false) is sent to the client as "nenc" true.
        /// </summary>
        public Grid<T> Encode(bool o)
        {
            encode = o;
            return this;
        }

        public Grid<T> Tag(object o)
        {
            tag = o;
            return this;
        }

        /// <summary>
        /// Before Render this is the array passed to Columns, or null; after Render it is the array
        /// ordered by Order, or an empty array.
        /// </summary>
        public IList<Column> GetColumns()
        {
            return columns;
        }

        public IList<string> GetMods()
        {
            return mods;
        }

        /// <summary>
        /// Each action added here is called with this grid during Render, after column defaults are
        /// resolved and before header groups are checked and the grid is serialized.
        /// </summary>
        public IList<Action<Grid<T>>> BeforeRenderFuncs
        {
            get { return beforeRenderFuncs; }
        }

        /// <summary>
        /// Serialized as JSON under the key "props".
        /// </summary>
        public IDictionary<string, object> Props
        {
            get { return props; }
        }

        public string ContentStr
        {
            get { return contentStr; }
            set { contentStr = value; }
        }

        /// <summary>
        /// Appends, so repeated Mod calls add up instead of replacing earlier names.
        /// </summary>
        public Grid<T> Mod(params string[] o)
        {
            mods.AddRange(o);
            return this;
        }

        public Grid<T> Mod(IEnumerable<GMod> nmods)
        {
            this.nmods.AddRange(nmods);
            return this;
        }

        public Grid<T> Mod(GMod nmod)
        {
            nmods.Add(nmod);
            return this;
        }

        public Grid<T> ColumnWidth(int o)
        {
            columnWidth = o;
            return this;
        }

        public Grid<T> ClientKey(string o)
        {
            clientKey = o;
            return this;
        }

        public Grid<T> SendColumns(bool o)
        {
            sendColumns = o;
            return this;
        }

        /// <summary>
        /// Combined in Render with the dictionary from the other HtmlAttributes overload, and then
        /// merged with Attr values.
        /// </summary>
        public Grid<T> HtmlAttributes(object fieldAttr)
        {
            htmlAttributes = fieldAttr;
            return this;
        }

        /// <summary>
        /// Replaces the whole dictionary instead of merging into it.
        /// </summary>
        public Grid<T> HtmlAttributes(IDictionary<string, object> o)
        {
            dictHtmlAttributes = o;
            return this;
        }

        /// <summary>
        /// The dictionary is created on first use; calling Attr twice with the same name throws,
        /// because Dictionary.Add rejects a duplicate key.
        /// </summary>
        public Grid<T> Attr(string name, object value)
        {
            if (htmlAttrs == null) htmlAttrs = new Dictionary<string, object>();
            htmlAttrs.Add(name, value);
            return this;
        }

        public Grid<T> CssClass(string value)
        {
            cssClass = value;
            return this;
        }

        /// <summary>
        /// Page and PageSize are nullable, so an unset value stays distinct from 0 when serialized.
        /// </summary>
        public Grid<T> Page(int value)
        {
            page = value;
            return this;
        }

        public Grid<T> PageSize(int value)
        {
            pageSize = value;
            return this;
        }

        /// <summary>
        /// When set, Render also adds the value to the request parameters under "paging".
        /// </summary>
        public Grid<T> Paging(bool o)
        {
            paging = o;
            return this;
        }

        public Grid<T> LoadOnParentChange(bool o)
        {
            loadOnParentChange = o;
            return this;
        }

        public Grid<T> Load(bool o)
        {
            load = o;
            return this;
        }

        public Grid<T> RowClassClientFormat(string o)
        {
            rowClassClientFormat = o;
            return this;
        }

        public Grid<T> CollapseOnHeaderClick(bool o)
        {
            collapseOnHeaderClick = o;
            return this;
        }

        public Grid<T> Page1OnSort(bool o = true)
        {
            page1OnSort = o;
            return this;
        }

        public Grid<T> Persistence(Persistence o)
        {
            persistence = o;
            return this;
        }

        public Grid<T> PersistenceKey(string o)
        {
            persistenceKey = o;
            return this;
        }

        public Grid<T> ShowHeader(bool o)
        {
            showHeader = o;
            return this;
        }

        public Grid<T> ShowFooter(bool o)
        {
            showFooter = o;
            return this;
        }

        public Grid<T> GroupBarText(string o)
        {
            groupBarText = o;
            return this;
        }

        public Grid<T> ShowGroupedColumn(bool o)
        {
            showGroupedColumn = o;
            return this;
        }

        public Grid<T> MinHeight(int o)
        {
            minHeight = o;
            return this;
        }

        public Grid<T> Height(int o)
        {
            height = o;
            return this;
        }

        public Grid<T> PercentWidth(int o)
        {
            percentWidth = o;
            return this;
        }

        public Grid<T> Width(int o)
        {
            width = o;
            return this;
        }

        /// <summary>
        /// Both Parent overloads record the parent with an alias, "parent" by default, and flags
        /// for reloading on change and for using the context.
        /// </summary>
        public Grid<T> Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            Util.AddParentByStr(ai.Html, parents, parentId, alias, loadOnChange, context);
            return this;
        }

        public Grid<T> Parent<TReturn>(Expression<Func<T, TReturn>> parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            Util.AddParentSt(ai.Html, parents, parentId, alias, loadOnChange, context);
            return this;
        }

        /// <summary>
        /// Throws on a repeated name, and also on "paging" once Render adds it.
        /// </summary>
        public Grid<T> Parameter(string name, object value)
        {
            parameters.Add(name, value);
            return this;
        }

        /// <summary>
        /// Replaces any earlier ParameterFunc array.
        /// </summary>
        public Grid<T> ParameterFunc(params string[] jsfunc)
        {
            parameterFunc = jsfunc;
            return this;
        }

        public Grid<T> GroupRemovable(bool o)
        {
            groupRemovable = o;
            return this;
        }

        public Grid<T> SingleColumnSort(bool o = true)
        {
            singleColumnSort = o;
            return this;
        }

        public Grid<T> ShowGroupBar(bool o)
        {
            showGroupBar = o;
            return this;
        }

        public Grid<T> Groupable(bool o)
        {
            groupable = o;
            return this;
        }

        public Grid<T> Sortable(bool o)
        {
            sortable = o;
            return this;
        }

        public Grid<T> Reorderable(bool o = true)
        {
            reorderable = o;
            return this;
        }

        public Grid<T> Resizable(bool o = true)
        {
            resizable = o;
            return this;
        }

        public Grid<T> Url(string o)
        {
            url = o;
            return this;
        }

        /// <summary>
        /// True switches Render to returning only the Jb function argument, and pro then returns 0
        /// instead of 3.
        /// </summary>
        public Grid<T> UpdateCfg(bool val)
        {
            replace = val;
            return this;
        }

        public Grid<T> DataFunc(string o)
        {
            dataFunc = o;
            return this;
        }

        /// <summary>
        /// Render reorders this array and writes resolved flags onto these same Column objects.
        /// </summary>
        public Grid<T> Columns(params Column[] o)
        {
            columns = o;
            return this;
        }

        public Grid<T> HeaderGroups(params HeaderGroup[] o)
        {
            headerGroups = o;
            return this;
        }

        public Grid<T> Nests(params Nest[] o)
        {
            nests = o;
            return this;
        }

        public Grid<T> Prefix(string s)
        {
            prefix = s;
            return this;
        }

        /// <summary>
        /// Defaults to Multicheck selection with an empty filter selector.
        /// </summary>
        public Grid<T> Selectable(SelectionType o = SelectionType.Multicheck, string filterSel = "")
        {
            selectionType = o;
            filterSelector = filterSel;
            return this;
        }

        internal override int pro()
        {
            if (replace) return 0;
            return 3;
        }

        /// <summary>
        /// Render changes the grid's own state, such as parameters, nests, url and columns, so the
        /// grid is built to be rendered once.
        /// </summary>
        internal override string Render()
        {
            if (paging.HasValue)
            {
                parameters.Add("paging", paging);
            }
            if (nests == null)
            {
                nests = new Nest[] { };
            }
            // Only when no url and no dataFunc are given is a url built from the action "GetItems"
            // and the name ai.Prop plus "Grid"; with ai.Prop "Orders" that name is "OrdersGrid".
            // An empty dataFunc counts as given, since only null is tested.
            if (string.IsNullOrWhiteSpace(url) && dataFunc == null)
                url = ai.Action("GetItems", ai.Prop + "Grid");
            if (columns != null)
            {
                // OrderBy is stable, so columns with equal Order keep their declared order.
                columns = columns.OrderBy(o => o.Order).ToArray();
                foreach (var col in columns)
                {
                    // A null column flag inherits the grid-level value, while an explicit true or
                    // false on the column is kept.
                    if (col.Groupable == null)
                    {
                        col.Groupable = groupable;
                    }
                    if (col.Sortable == null)
                    {
                        col.Sortable = sortable;
                    }
                    if (col.Reorderable == null)
                    {
                        col.Reorderable = reorderable;
                    }
                    if (col.Resizable == null)
                    {
                        col.Resizable = resizable;
                    }
                    if (col.GroupRemovable == null)
                    {
                        col.GroupRemovable = groupRemovable;
                    }
                    // With no Bind there is no property to sort or group by, so these two flags
                    // are forced off even when the column set them to true.
                    if (string.IsNullOrWhiteSpace(col.Bind))
                    {
                        col.Groupable = false;
                        col.Sortable = false;
                    }
                }
                // Derived after the Bind override, so a column forced non-groupable does not turn
                // the group bar on.
                if (showGroupBar == null)
                {
                    showGroupBar = columns.Any(o => o.Groupable == true);
                }
            }
            // An empty array lets the header group check, SetColumnsIds and ToGc run without null
            // checks.
            if (columns == null)
            {
                columns = new Column[0];
            }
            // These actions see columns already ordered with their flags resolved, and can still
            // change any setting before serialization.
            foreach (var beforeRenderFunc in beforeRenderFuncs)
            {
                beforeRenderFunc(this);
            }

            CheckAndSetColumnHeaderGroupsIndx();

            // Attributes from both HtmlAttributes overloads come first, and values added through
            // Attr are merged in after them.
            var htmlAttr = Extensions.GetHtmlAttributesDictionary(htmlAttributes, dictHtmlAttributes);
            htmlAttr = Extensions.Merge(htmlAttr, htmlAttrs);

            // For Width(600) with PercentWidth(50), percentWidth becomes 0 and the style is
            // "width:600px;". This happens even when inline styles are off.
            if (width > 0)
                percentWidth = 0;
            if (Settings.UseInlineStyleAndJS)
            {
                string style = "";
                if (width > 0)
                {
                    style += "width:" + width + "px;";
                }
                if (percentWidth > 0)
                {
                    style += "width:" + percentWidth + "%;";
                }
                htmlAttr.AddOrMergeVal("style", style);
                if (height > 0)
                {
                    htmlAttr.AddOrMergeVal("style", "height:" + height + "px;");
                }
            }
            // A caller-supplied id wins; the id that ends up here is also passed to
            // Util.AddCommon.
            htmlAttr.AddIfLacks("id", AinfUtil.GetId(ai, ai.Prop, prefix));
            htmlAttr.AddOrMergeVal("class", "awe-grid");
            htmlAttr.AddOrMergeVal("class", cssClass);
            // The class marks whether a fixed height was given: "awe-hh" when height is positive,
            // "awe-nh" otherwise.
            htmlAttr.AddOrMergeVal("class", height > 0 ? "awe-hh" : "awe-nh");

            // Column ids are set before the columns are serialized by ToGc.
            AweUtil.SetColumnsIds(columns);
            var context = new GridColumnEvalContext()
            {
                Html = ai.Html,
                Mods = mods
            };
            Jb jb = new Jb("grid")
                .Add("columns", columns.ToGc(context))
                .Add("hg", headerGroups.ToHg())
                .Add("nsts", nests.ToNsts())
                .AddBool("s", singleColumnSort, false)
                .AddBool("sh", showHeader, false)
                .AddBool("sgc", showGroupedColumn, false)
                .Adds("gbt", groupBarText)
                .AddInt("h", height)
                .AddInt("mh", minHeight)
                .Adds("pk", persistenceKey)
                .Adds("ck", clientKey)
                .AddInt("prs", (int)persistence)
                .AddBool("cohc", collapseOnHeaderClick, false)
                .AddBool("p1", page1OnSort, false)
                .Adds("rcf", rowClassClientFormat)
                .AddBool("lpc", loadOnParentChange, false)
                .AddInt("cw", columnWidth)
                .AddInt("st", (int)selectionType)
                .Adds("fs", filterSelector)
                .AddPresVal("ps", pageSize)
                .AddPresVal("page", page)
                .AddBool("sc", sendColumns, false)
                .AddBool("nenc", !encode, false)
                .F("md", mods.ToArray())
                .Add("nmods", Autil.Serialize(nmods))
                .Add("props", props.ToJson())
                .Add("tag", tag.ToJson());
            // Parents, parameters, parameter functions, data function, url, id and load flag are
            // added to the same Jb as the grid settings.
            Util.AddCommon(new ComPrms(jb)
            {
                parents = parents,
                parameters = parameters,
                parameterFuncs = parameterFunc,
                dataFunc = dataFunc,
                url = url,
                id = htmlAttr["id"].ToString(),
                load = load,
                type = "grid"
            });

            // The group bar is dropped only when showGroupBar is false, whether set by the caller
            // or derived from the columns.
            var groupBar = "<div class=\"awe-groupbar\"></div>";
            if (showGroupBar != null)
            {
                if (!showGroupBar.Value)
                    groupBar = String.Empty;
            }

            var footer = showFooter ? "<div class=\"awe-footer\"><div class=\"awe-relbox\"><button type=\"button\" class=\"awe-btn awe-reload\" aria-label=\"reset\"><span class=\"awe-reload-ico\"></span></button><span class=\"awe-gblc\"></span></div><div class=\"awe-pager\"></div></div>" : "";

            var header = showHeader ? "<div class=\"awe-header\"><div class=\"awe-hcon\"><div class=\"awe-colw\"><table><colgroup></colgroup><tbody class=\"awe-hrow\"></tbody></table></div></div></div>" : "";

            string groupedColumn = "<div class=\"awe-gfc\"><div class=\"awe-tablc\"><div class=\"awe-tablw\">" + contentStr + "</div></div></div>";

            string table = "<div class=\"awe-content awe-tablc\"><div class=\"awe-tablw\">" + contentStr + "</div></div>";
            string mcontent = "<div class=\"awe-mcontent\">" + groupedColumn + table + "</div>";

            string resizer = "<div class=\"awe-reh o-hid\" " + Util.HiddenAttrIfAllowed() + "><span class=\"awe-spindown-ico\"></span><span class=\"awe-spinup-ico\"></span></div>";

            // In UpdateCfg mode the markup strings above are built but not used, and only the
            // configuration argument is returned.
            if (replace)
            {
                return jb.getFuncArg();
            }
            // The wrapper div holds the group bar, header, content, footer and resizer in that
            // order, and the script from jb follows the closing div.
            return string.Format("<div {0}>{1}{2}{3} {4}{5}</div>{6}", htmlAttr.DictToHtmlAttr(), groupBar, header, mcontent, footer, resizer, jb.Render(false));
        }

        /// <summary>
        /// Runs only if some column uses header groups; it throws if headerGroups is null. Group
        /// ids on a column are turned into indexes that replace any set HeaderGroupsIndx. With
        /// groups [A level 0, B level 1], ids ["B","A"] give [1,0], and an unknown id gives -1,
        /// which is rejected. Each column using groups must also include at least one level 0
        /// group.
        /// </summary>
        private void CheckAndSetColumnHeaderGroupsIndx()
        {
            if (columns.All(o => o.HeaderGroupsIndx == null && o.HeaderGroups == null)) return;
            if (headerGroups == null)
            {
                throw new ArgumentNullException("HeaderGroups for Grid [{0}] is not set, but it has columns that use HeaderGroups".FormatWith(Awe.Prop));
            }

            var headerGroupList = headerGroups.ToList();
            foreach (var column in columns.Where(o => o.HeaderGroups != null))
            {
                var indices = new List<int>();
                foreach (var headerGroup in column.HeaderGroups)
                {
                    // FindIndex returns -1 for an unknown id, which the index check below rejects.
                    var i = headerGroupList.FindIndex(o => o.Id == headerGroup);
                    indices.Add(i);
                }
                column.HeaderGroupsIndx = indices.ToArray();
            }

            var leaf = new List<HeaderGroup>();
            foreach (var column in columns)
            {
                if (column.HeaderGroupsIndx == null || column.HeaderGroupsIndx.Length <= 0) continue;
                foreach (int i in column.HeaderGroupsIndx)
                {
                    // Indices out of range are caught here, with a message naming the grid and column.
                    if (i < 0 || headerGroups.Count <= i)
                    {
                        throw new Exception("Grid [{0}] doesn\'t have a HeaderGroup with index [{1}] as set in column [{2}]".FormatWith(Awe.Prop, i, column.Bind));
                    }
                    leaf.Add(headerGroups[i]);
                }

                if (leaf.FirstOrDefault(o => o.Level == 0) == null)
                {
                    throw new Exception("Columns with HeaderGroups are required to have one HeaderGroup with Level = 0; Grid [{0}] Column [{1}]"
                        .FormatWith(Awe.Prop, column.Bind));
                }
                // leaf is shared across columns and cleared for each, so the level-0 check applies to
                // each column on its own.
                leaf.Clear();
            }
        }
    }

    /// <summary>
    /// Paging defaults to true here, and PageSize reads 10 until a value is assigned.
    /// </summary>
    public class GridParams
    {
        public GridParams()
        {
            Paging = true;
        }

        public int Tzo { get; set; }

        public int Page { get; set; }

        /// <summary>
        /// The start page is Page minus PgsBef, never below 1: Page 7 with PgsBef 2 gives 5, and
        /// Page 3 with PgsBef 5 gives 1.
        /// </summary>
        public int Spage { get { var n = Page - PgsBef; if (n < 1) n = 1; return n; } }

        public int PgsBef { get; set; }

        private int? pageSize;

        public int PageSize
        {
            get { return pageSize ?? 10; }
            set { pageSize = value; }
        }

        public string[] SortNames { get; set; }

        public string[] SortDirections { get; set; }

        public string[] Groups { get; set; }

        public string[] Headers { get; set; }

        public bool Paging { get; set; }

        public string Cs { get; set; }

        /// <summary>
        /// The getter parses Cs again on each read; the setter serializes with ToGc and a null
        /// context, so no HTML helper or mods are passed.
        /// </summary>
        public Column[] Columns
        {
            get
            {
                return Cs.ToColumns();
            }
            set
            {
                Cs = value.ToGc(null);
            }
        }

        public string Key { get; set; }
    }
}
