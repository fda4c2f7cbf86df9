/*
 * Runs the AwesomeWebForms helpers through typed System.Web.Mvc views, untyped views and a bare
 * WebForms Page, and drives the Ocon control through its postback interface. Test parallelization
 * is disabled for the assembly because tests here change process-wide state such as
 * Settings.DatePicker.DateFormat. A() builds a typed helper over the shared Order for the Home
 * controller, and U() builds an untyped one. Expired matches output that is nothing but the
 * trial-expired notice, which several widgets render in place of their markup.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.UI;
using Omu.AwesomeMvc;
using Omu.AwesomeWebForms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Omu.WebForms.Tests
{
    public class Order
    {
        public int Id { get; set; }
        public int? Meal { get; set; }
        public int[] Meals { get; set; }
        public DateTime? Date { get; set; }
        public string Name { get; set; }
        public bool Yes { get; set; }
        public decimal Price { get; set; }
    }

    /// <summary>
    /// The WebForms attributes take the parent and alias positionally. On Street, AweMeta's
    /// controller entry replaces the conventional controller in the URL.
    /// </summary>
    public class Edit
    {
        [UIHint("Lookup")]
        public int? Meal { get; set; }

        [UIHint("AjaxDropdown"), AweParent("Meal", "m"), AweParam("x", 7)]
        public int? City { get; set; }

        [UIHint("AjaxDropdown"), AwesomeParents("{\"c\":\"Country\"}"), AwesomeParameters("{\"y\":8}"), AweMeta("controller", "Streets")]
        public int? Street { get; set; }

        [UIHint("Autocomplete"), Autocomplete(MinLength = 3, Prefix = "p")]
        public string Chef { get; set; }
    }

    public class HelperTests
    {
        /// <summary>
        /// Anchored at both ends, so a match means the whole rendered output is the notice with a
        /// non-space token in parentheses.
        /// </summary>
        private const string Expired = @"^Trial Version of .+ expired \( \S+ \)$";

        private static readonly Order Model = new Order { Id = 3, Meal = 5, Meals = new[] { 1, 2 }, Date = new DateTime(2026, 3, 4, 13, 20, 0), Name = "ab", Yes = true, Price = 2.5m };

        /// <summary>
        /// The query is passed to Web.Controller without a leading question mark, as
        /// "__aweconid=Pop1".
        /// </summary>
        private static AwesomeHtmlHelper<Order> A(string query = null) => Web.Html(Model, Web.Controller(query)).Awe();

        /// <summary>
        /// Untyped, so the helpers find values by name in the model instead of through expressions.
        /// </summary>
        private static AwesomeHtmlHelper<object> U() => Web.Untyped(Model).Awe();

        [Fact]
        public void Page_bootstrap_init_about_context_prefix_and_control_id()
        {
            // Control id, context prefix and HomeIndex fallback behave the same as in the ASP.NET
            // Core tests.
            var a = A("__aweconid=Pop1");
            Assert.Contains("awe.init('1.0.0', 'dll');", a.InitAwe().ToString());
            Assert.Matches("using Trial version of .+ v\\. 1\\.0\\.0", a.InitAwe().ToString());
            Assert.StartsWith("Omu.AwesomeWebForms Version: ", a.About().ToString());
            Assert.Equal("Pop1", a.GetControlId());
            using (a.BeginContext())
            {
                Assert.Equal("Pop1", a.GetContextPrefix().ToString());
                Assert.Contains("id=\"Pop1Name\"", a.TextBox("Name").ToString());
            }
            Assert.Equal(string.Empty, a.GetContextPrefix().ToString());
            var b = A();
            using (b.BeginContext()) Assert.Equal("HomeIndex", b.GetContextPrefix().ToString());
        }

        [Fact]
        public void Value_editors_render_from_a_typed_view_an_untyped_view_and_a_page()
        {
            Assert.Contains("name=\"Price\" id=\"Price\" class=\"awe-val\" value=\"2.5\"", A().TextBoxFor(o => o.Price).Numeric(true).ToString());
            // The WebForms numeric text box also emits ss:1 next to num:1.
            Assert.Contains("awe.txt({num:1,ss:1", A().TextBoxFor(o => o.Price).Numeric(true).ToString());
            // Yes is true, so the checkbox carries the checked class o-chked.
            Assert.Contains("class=\"o-chk o-chked\"", A().CheckBoxFor(o => o.Yes).ToString());
            Assert.Contains("value=\"03/04/2026\"", A().DatePickerFor(o => o.Date).ToString());
            Assert.Contains("<input name=\"Date\" id=\"Date\" value=\"13:20\" type=\"hidden\" >", A().TimePickerFor(o => o.Date).ToString());
            // An explicit Value is formatted as zero-padded hours and minutes.
            Assert.Contains("value=\"08:05\"", A().TimePicker(new TimePickerOpt { Name = "Start", Value = new DateTime(2026, 1, 1, 8, 5, 0) }).ToString());
            // The WebForms autocomplete uses the key url: where the Core version uses u:, hence
            // the Replace.
            Assert.Contains("u:'/NameAutocomplete/GetItems'".Replace("u:", "url:"), A().AutocompleteFor(o => o.Name).ToString());
            Assert.Contains("k:'pNameId'", A().AutocompleteFor(o => o.Name).Prefix("p").GeneratePropId(true).ToString());
            // GetParts is called before ToString, and the disabled attribute must still appear
            // afterwards.
            var off = A().CheckBoxFor(o => o.Yes).Enabled(false);
            off.GetParts();
            Assert.Contains("disabled=\"disabled\"", off.ToString());

            Assert.Contains("name=\"Name\" id=\"Name\" class=\"awe-val\" value=\"ab\"", U().TextBox("Name").ToString());
            Assert.Contains("value=\"03/04/2026\"", U().DatePicker("Date").ToString());
            Assert.Contains("value=\"ab\"", U().Autocomplete("Name").ToString());

            // A Page has no model, so the text box renders with no value attribute.
            var page = new Page().Awe();
            Assert.Contains("name=\"Name\" id=\"Name\" class=\"awe-val\" type=\"hidden\"", page.TextBox("Name").ToString());
            Assert.Contains("awe.chk(", page.CheckBox("Vegan").ToString());
        }

        [Fact]
        public void TimePicker_is_enabled_unless_told_otherwise()
        {
            Assert.DoesNotContain("disabled", A().TimePickerFor(o => o.Date).ToString());
            Assert.Contains("disabled=\"disabled\"", A().TimePickerFor(o => o.Date).Enabled(false).ToString());
        }

        [Fact]
        public void DatePicker_takes_the_date_format_setting()
        {
            try
            {
                // With this format, the value is written day first with dots, and the same format
                // string is sent to the client script.
                Settings.DatePicker.DateFormat = "dd.MM.yyyy";
                var s = A().DatePickerFor(o => o.Date).ToString();
                Assert.Contains("value=\"04.03.2026\"", s);
                Assert.Contains("format:'dd.MM.yyyy'", s);
            }
            finally
            {
                // Reset in finally so a failed assert cannot leave the custom format for later
                // tests.
                Settings.DatePicker.DateFormat = null;
            }
        }

        [Fact]
        public void Ajax_lists_cascade_and_the_checkbox_list_needs_its_ochkl_form()
        {
            var dd = A().AjaxDropdownFor(o => o.Meal).Parent(o => o.Id, "id").Parameter("p", 2).ToString();
            // Here parents serialize as objects with the key n, the field id and ch:true, and
            // parameters as Key/Value pairs.
            Assert.Contains("awe.add({parents:[{\"n\":\"id\",\"id\":\"Id\",\"ch\":true}],parameters:[{\"Key\":\"p\",\"Value\":2}],id:'Meal',url:'/MealAjaxDropdown/GetItems'", dd);
            Assert.Contains("url:'/MealAjaxRadioList/GetItems'", A().AjaxRadioListFor(o => o.Meal).Parent("Id").ToString());
            // With the awem.ochkl mod the checkbox list renders its value; without it, the output
            // is only the expired notice.
            Assert.Contains("value=\"[1,2]\"", A().AjaxCheckboxListFor(o => o.Meals).Mod("awem.ochkl").ToString());
            Assert.Matches(Expired, A().AjaxCheckboxListFor(o => o.Meals).ToString());
        }

        [Fact]
        public void Lookup_MultiLookup_and_Grid_show_the_expired_notice_and_grid_data_serializes()
        {
            Assert.Matches(Expired, A().LookupFor(o => o.Meal).ToString());
            Assert.Matches(Expired, A().MultiLookupFor(o => o.Meals).ToString());
            Assert.Matches(Expired, A().Grid("G").Columns(new Column { Bind = "Name" }).ToString());

            // ToDto copies Page, PageCount as a long, and Key.
            var dto = new GridModel<Order> { Page = 2, PageCount = 3, Data = new GroupView { Items = new object[] { Model } }, Key = "Id" }.ToDto();
            Assert.Equal((2, 3L, "Id", 1), (dto.p, dto.pc, dto.k, dto.A));
            // Assert.Same shows the DTO's item list holds the very model instance, not a copy.
            Assert.Same(Model, dto.dt.it.Single());
            var cs = new GridParams { Columns = new[] { new Column { Bind = "Name" }, new Column { Bind = "Id", Width = 100 }, new Column { Bind = "Country", PercentWidth = 50 } } }.Cs;
            // Column widths serialize the same way as in the Core grid, with Country's W coming
            // out as 190.
            Assert.Matches("\"P\":\"Country\"[^}]*\"W\":190,", cs);

            // Page 1 at size 2 takes "a" and "b", mapped to A and B, and More is true because "c"
            // remains.
            var list = AweUtil.BuildList(new[] { "a", "b", "c" }.AsQueryable(), 1, 2, o => new KeyContent(o, o.ToUpper()));
            Assert.True(list.d.m);
            Assert.Equal(new[] { "A", "B" }, list.d.it.Select(o => o.c));
            Assert.Contains("awe.ajaxList({searchUrl:'/LAjaxList/Search'", A().AjaxList("L").ToString());
            Assert.Contains("<a href='#'><span class='awe-btn awe-selected'>2</span></a>", A().Pager().Page(2).Count(3).ToString());
        }

        [Fact]
        public void Popups_buttons_forms_calls_tabs_and_active_panel_render()
        {
            var a = A();
            Assert.Equal("<button onclick=\"awe.open(&#39;P&#39;, {params:{&quot;id&quot;:1}}, event)\" type=\"button\" class=\"awe-btn\" >Go</button>",
                a.Button().Text("Go").OnClick(a.OpenPopup("P").Params(new { id = 1 })).ToString());
            // The WebForms markup differs from the Core version in spacing inside the div
            // attributes and in using url: for the address.
            Assert.StartsWith("<div id=\"P-awein\"  style=\"display:none;\" ><script type=\"text/javascript\">jQuery(function(){awe.ip({url:'/x'", a.InitPopup().Name("P").Url("/x").ToString());
            Assert.Contains("type:'pf',ot:'OK',ct:'Cancel'", a.InitPopupForm().Name("PF").Url("/y").ToString());
            // InitCall writes empty parents and parameters lists when none are set.
            Assert.Contains("awe.ic({parents:[],parameters:[],id:'C-aweic',url:'/z'", a.InitCall("C").Url("/z").ToString());
            Assert.Contains("awe.form({", a.Form().ToString());
            Assert.Contains("<div data-caption='t1&#39;s' class='awe-tab ' >c1</div>", a.Tabs().Name("T").Add("t1's", "c1").ToString());
            Assert.Contains("awe.activePanel({id:'Pan',url:'/panel'", a.ActivePanel(new ActivePanelOpt { Name = "Pan", Url = "/panel" }).ToString());
        }

        [Fact]
        public void Metadata_attributes_reach_helpers_in_editor_templates()
        {
            // TestViews.Use() runs before any editor template is rendered.
            TestViews.Use();
            var h = Web.Html(new Edit { Meal = 1 });
            // The Lookup template's output is only the expired notice.
            Assert.Matches(Expired, h.EditorFor(o => o.Meal).ToString());
            Assert.Contains("parents:[{\"n\":\"m\",\"id\":\"Meal\",\"ch\":true}],parameters:[{\"Key\":\"x\",\"Value\":7}]", h.EditorFor(o => o.City).ToString());
            var street = h.EditorFor(o => o.Street).ToString();
            Assert.Contains("parents:[{\"n\":\"c\",\"id\":\"Country\",\"ch\":true}],parameters:[{\"Key\":\"y\",\"Value\":8}]", street);
            Assert.Contains("url:'/Streets/GetItems'", street);
            // Autocomplete's Prefix "p" is prepended to the element id.
            var chef = h.EditorFor(o => o.Chef).ToString();
            Assert.Contains("ml:3", chef);
            Assert.Contains("id=\"pChef\"", chef);
        }

        [Fact]
        public void Ocon_renders_its_helper_keeps_the_posted_value_and_raises_ValueChanged_only_on_change()
        {
            var con = new Ocon { ID = "Meals" };
            con.AjaxCheckboxList().Url("/m").Mod("awem.ochkl");
            var changes = 0;
            // The handler counts only the changes that LoadPostData reports.
            con.ValueChanged += (s, e) => changes++;
            var post = new NameValueCollection { { "Meals", "1,22" } };
            // Mirrors the page lifecycle: RaisePostDataChangedEvent runs only when LoadPostData
            // returns true.
            Action postBack = () => { if (((IPostBackDataHandler)con).LoadPostData("Meals", post)) ((IPostBackDataHandler)con).RaisePostDataChangedEvent(); };
            postBack();
            // The second post carries the same "1,22", so LoadPostData returns false and the count
            // stays at 1.
            postBack();
            Assert.Equal(1, changes);
            Assert.Equal("1,22", con.Value);
            var sw = new StringWriter();
            con.RenderControl(new HtmlTextWriter(sw));
            // The comma-separated value is rendered as a JSON array of strings, with the awe-array
            // class added.
            Assert.Contains("name=\"Meals\" id=\"Meals\" class=\"awe-val awe-array\" value=\"[&quot;1&quot;,&quot;22&quot;]\"", sw.ToString());

            var time = new Ocon { ID = "Time", Value = "13:20" };
            time.TimePicker();
            sw = new StringWriter();
            time.RenderControl(new HtmlTextWriter(sw));
            Assert.Contains("value=\"13:20\"", sw.ToString());

            // A date value that does not parse is rendered as given.
            var date = new Ocon { ID = "Date", Value = "soon" };
            date.DatePicker();
            sw = new StringWriter();
            date.RenderControl(new HtmlTextWriter(sw));
            Assert.Contains("value=\"soon\"", sw.ToString());
        }

        [Fact]
        public void RenderView_and_RenderPartialView_render_from_a_controller_context()
        {
            TestViews.Use();
            var c = new Web.HomeController();
            // ControllerContext takes the request context from Web.Controller and the controller
            // itself.
            c.ControllerContext = new ControllerContext(Web.Controller().RequestContext, c);
            // RenderView renders a full view, and RenderPartialView renders a partial; both return
            // the text with the model appended after the view name.
            Assert.Equal("Index:7", c.RenderView("Index", 7));
            Assert.Equal("_Part:x", c.RenderPartialView("_Part", "x"));
        }
    }
}
