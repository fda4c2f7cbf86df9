/*
 * Drives the AwesomeMvc helpers through a real contextualized IHtmlHelper and checks fragments of
 * the markup and init scripts they emit. A() wraps the shared Order in a helper for Home/Index.
 * Without an explicit URL, the expected endpoints are built from the property name plus the helper
 * name, as in /MealLookup/GetItem. Edit carries metadata attributes that editor templates turn
 * into helper settings. TagCfg computes a column tag from the grid's evaluation context. Result
 * types are also checked through System.Text.Json serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Rendering;
using Omu.AwesomeMvc;
using Xunit;

namespace Omu.Tests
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
    /// Each UIHint names the editor template, and the attributes next to it supply values the
    /// metadata test expects in the script. Ruled has no attribute and gets its title from an
    /// AweMetaProvider rule instead.
    /// </summary>
    public class Edit
    {
        [UIHint("Lookup"), Lookup(Title = "Pick a meal", Fullscreen = true), AweUrl(Controller = "Meals")]
        public int? Meal { get; set; }

        [UIHint("MultiLookup"), MultiLookup(DragAndDrop = false, Controller = "Dishes")]
        public int[] Meals { get; set; }

        [UIHint("AjaxDropdown"), AweParent(ParentId = "Meal", Alias = "m"), AweParam("x", 7)]
        public int? City { get; set; }

        [UIHint("AjaxRadioList"), AwesomeParents("{\"c\":\"Country\"}"), AwesomeParameters("{\"y\":8}")]
        public int? Street { get; set; }

        [UIHint("AjaxCheckboxList"), AjaxCheckBoxList(Prefix = "p")]
        public int[] Tags { get; set; }

        [UIHint("Autocomplete"), Autocomplete(MinLength = 3)]
        public string Chef { get; set; }

        [UIHint("Lookup")]
        public int? Ruled { get; set; }
    }

    public class TagCfg : IEvalGridColumnCfg
    {
        /// <summary>
        /// The grid test expects mods to hold awe-x, set through Mod(), and hasHtml to be true, so
        /// the context passed in carries both the helper's mods and an Html instance.
        /// </summary>
        public object EvalCfg(GridColumnEvalContext awe) => new { mods = string.Join(",", awe.Mods), hasHtml = awe.Html != null };
    }

    public class HelperTests
    {
        private static readonly Order Model = new Order { Id = 3, Meal = 5, Meals = new[] { 1, 2 }, Date = new DateTime(2026, 3, 4, 13, 20, 0), Name = "ab", Yes = true, Price = 2.5m };

        /// <summary>
        /// The query becomes the request query string; the context test uses it to supply
        /// __aweconid.
        /// </summary>
        private static AwesomeHtmlHelper<Order> A(string query = null) => Mvc.Html(Model, Mvc.Action(query)).Awe();

        [Fact]
        public void Grid_sends_parent_parameters_persistence_selection_nests_header_groups_mods_and_evaluated_tags()
        {
            // Column Name belongs to header group "top", which is declared at level 0. The column
            // refers to it by index, hence Hg:[0], while hg lists each group's level and content.
            var s = A().Grid("G").Columns(new Column { Bind = "Name", HeaderGroups = new[] { "top" }, Tag = new TagCfg() }, new Column { Bind = "Id", Tag = "plain" })
                .HeaderGroups(new HeaderGroup { Id = "top", Level = 0, Content = "Top" })
                .Parent(o => o.Meal).Parameter("x", 1).Paging(false).Persistence(Persistence.Session).Selectable(SelectionType.Multiple)
                .Nests(new Nest { Name = "n", GetFunc = "f" }).Mod("awe-x").Str();
            // A tag implementing IEvalGridColumnCfg is replaced by its evaluated object, while a
            // plain string tag passes through unchanged.
            Assert.Contains("\"Tag\":{\"mods\":\"awe-x\",\"hasHtml\":true}", s);
            Assert.Contains("\"Tag\":\"plain\"", s);
            Assert.Contains("\"Hg\":[0]", s);
            Assert.Contains("hg:[{\"L\":0,\"C\":\"Top\"}]", s);
            Assert.Contains("nsts:[{\"U\":null,\"F\":\"f\",\"C\":\"n\"", s);
            // Parent without a key name sends "parent" with the property name Meal. Parameter x=1
            // is followed by pageSize 10 and by paging false from Paging(false).
            Assert.Contains("data:{\"keys\":[\"parent\"],\"vals\":[\"Meal\"],\"l\":[1]},pars:{ keys:['x','pageSize','paging'], vals:[1,10,false]}", s);
            Assert.Contains("prs:2", s);
            Assert.Contains("st:2", s);
            Assert.Contains("md:[awe-x]", s);
        }

        [Fact]
        public void Grid_header_group_checks_reject_missing_and_rootless_groups()
        {
            // A column naming group "a" with no declaration fails with ArgumentNullException.
            // Declaring "a" only at level 1 leaves no root, and the exception message mentions
            // Level = 0. An index past the single declared group fails as well. Both failures are
            // the base Exception type exactly.
            Assert.Throws<ArgumentNullException>(() => A().Grid("G").Columns(new Column { Bind = "Name", HeaderGroups = new[] { "a" } }).Str());
            var e = Assert.Throws<Exception>(() => A().Grid("G").Columns(new Column { Bind = "Name", HeaderGroups = new[] { "a" } })
                .HeaderGroups(new HeaderGroup { Id = "a", Level = 1 }).Str());
            Assert.Contains("Level = 0", e.Message);
            Assert.Throws<Exception>(() => A().Grid("G").Columns(new Column { Bind = "Name", HeaderGroupsIndx = new[] { 2 } })
                .HeaderGroups(new HeaderGroup { Id = "a" }).Str());
        }

        [Fact]
        public void Lookup_and_MultiLookup_render_value_inputs_popup_settings_and_urls()
        {
            // ClearButton adds the clear button element, Fullscreen(true) appears as f:1, and the
            // popup id is the field id plus -awepw.
            var l = A().LookupFor(o => o.Meal).Title("Meals").Fullscreen(true).ClearButton(true).Str();
            Assert.Contains("<input  name=\"Meal\" id=\"Meal\" class=\"awe-val awe-lookup\" value=\"5\" type=\"hidden\"  />", l);
            Assert.Contains("<div class='awe-caption'>&nbsp;</div>", l);
            Assert.Contains("awe-clearbtn", l);
            Assert.Contains("p:{f:1,i:'Meal-awepw',t:'Meals'", l);
            Assert.Contains("getUrl:'/MealLookup/GetItem',searchUrl:'/MealLookup/Search'", l);

            var m = A().MultiLookupFor(o => o.Meals).Str();
            // A multi lookup writes one hidden input per array element, each named after the
            // property.
            Assert.Contains("<input type='hidden' name='Meals' value='1'><input type='hidden' name='Meals' value='2'>", m);
            Assert.Contains("getMultipleUrl:'/MealsMultiLookup/GetItems',searchUrl:'/MealsMultiLookup/Search'", m);
            Assert.Contains("selectedUrl:'/MealsMultiLookup/Selected'", m);
        }

        [Fact]
        public void Ajax_lists_cascade_by_parent_and_parameter_and_read_item_results()
        {
            // The explicit key "id" is sent with the property name Id. The e:1 flag appears only
            // while the helper is enabled; see the disabled test.
            var dd = A().AjaxDropdownFor(o => o.Meal).Parent(o => o.Id, "id").Parameter("p", 2).Str();
            Assert.Contains("<input data-notr='1' name=\"Meal\" id=\"Meal\" class=\"awe-val\" value=\"5\" type=\"hidden\"", dd);
            Assert.Contains("awe.add({l:1,type:'add',i:'Meal',url:'/MealAjaxDropdown/GetItems',data:{\"keys\":[\"id\"],\"vals\":[\"Id\"],\"l\":[1]},pars:{ keys:['p'], vals:[2]},e:1", dd);
            Assert.Contains("url:'/MealAjaxRadioList/GetItems'", A().AjaxRadioListFor(o => o.Meal).Str());
            var cbl = A().AjaxCheckboxListFor(o => o.Meals).Parent("Meal").Str();
            // The checkbox list keeps its array value as JSON in the value attribute.
            Assert.Contains("value=\"[1,2]\"", cbl);
            Assert.Contains("awe.checkboxList({l:1,type:'checkboxList',i:'Meals',nm:'Meals',url:'/MealsAjaxCheckboxList/GetItems',data:{\"keys\":[\"parent\"],\"vals\":[\"Meal\"]", cbl);

            // The first content is HTML-encoded inside the JSON, and a null key serializes as an
            // empty string. UnsafeRelaxedJsonEscaping stops the serializer from escaping the
            // ampersands again, so only the library's own encoding shows.
            var items = new AweItems { Items = new[] { new KeyContent(1, "<a>"), new KeyContent(null, "b", false) }, Value = 1 };
            Assert.Equal("{\"d\":{\"it\":[{\"k\":\"1\",\"c\":\"&lt;a&gt;\"},{\"k\":\"\",\"c\":\"b\"}],\"v\":1}}",
                JsonSerializer.Serialize(items, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        [Fact]
        public void AjaxList_and_Pager_render_and_AjaxListResult_serializes()
        {
            Assert.Contains("awe.ajaxList({type:'ajaxList',searchUrl:'/LAjaxList/Search',i:'L'", A().AjaxList("L").Str());
            // Unset Children, Thumbnail-like and paging members serialize as null, and More
            // appears as m.
            Assert.Equal("{\"d\":{\"it\":[{\"k\":\"1\",\"c\":\"a\"}],\"m\":true,\"c\":null,\"th\":null,\"p\":null}}",
                JsonSerializer.Serialize(new AjaxListResult { Items = new[] { new KeyContent(1, "a") }, More = true }));
            // For page 2 of 3, the current page links to # and carries awe-selected, while the
            // others link to ?page=n.
            Assert.Equal("<div class='awe-pager '><a href='?page=1'><span class='awe-btn'>1</span></a><a href='#'><span class='awe-btn awe-selected'>2</span></a><a href='?page=3'><span class='awe-btn'>3</span></a></div>",
                A().Pager().Page(2).Count(3).Str());
        }

        [Fact]
        public void Value_editors_render_their_inputs_and_scripts()
        {
            // GeneratePropId adds a hidden NameId input with an empty value; with Prefix("p") the
            // client key becomes pNameId.
            var ac = A().AutocompleteFor(o => o.Name).GeneratePropId(true).Str();
            Assert.Contains("value=\"ab\" type=\"text\" autocomplete=\"off\"", ac);
            Assert.Contains("<input type='hidden' id='NameId' name='NameId' value='' />", ac);
            Assert.Contains("u:'/NameAutocomplete/GetItems'", ac);
            Assert.Contains("k:'pNameId'", A().AutocompleteFor(o => o.Name).Prefix("p").GeneratePropId(true).Str());
            // The date part is expected as MM/dd/yyyy.
            Assert.Contains("name=\"Date\" id=\"Date\" value=\"03/04/2026\"", A().DatePickerFor(o => o.Date).Str());
            // A view-data value that is not a date is written out as given instead of failing.
            var bad = Mvc.Html(Model);
            bad.ViewData["Day"] = "soon";
            Assert.Contains("value=\"soon\"", bad.Awe().DatePicker("Day").Str());
            // The time picker writes only hours and minutes into a hidden input.
            Assert.Contains("<input name=\"Date\" id=\"Date\" value=\"13:20\" type=\"hidden\" >", A().TimePickerFor(o => o.Date).Str());
            var tb = A().TextBoxFor(o => o.Price).Numeric(true).Str();
            Assert.Contains("value=\"2.5\"", tb);
            Assert.Contains("awe.txt({i:'Price',num:1", tb);
            // Turning on AllowDecimals leaves Decimals unset.
            Assert.Null(new NumericInputOpt { AllowDecimals = true }.Decimals);
            Assert.Contains("value=\"true\"", A().CheckBoxFor(o => o.Yes).Str());
        }

        [Fact]
        public void Enabled_false_renders_disabled_widgets()
        {
            // When disabled, the lookup field gets awe-disabled and its clear button gets a
            // disabled attribute.
            Assert.Contains("awe-lookup-field awe-field awe-disabled", A().LookupFor(o => o.Meal).Enabled(false).ClearButton(true).Str());
            Assert.Contains("disabled = 'disabled'", A().LookupFor(o => o.Meal).Enabled(false).ClearButton(true).Str());
            Assert.DoesNotContain("e:1", A().AjaxDropdownFor(o => o.Meal).Enabled(false).Str());
            Assert.Contains("awe-datepicker-field awe-field awe-disabled", A().DatePickerFor(o => o.Date).Enabled(false).Str());
            Assert.Contains("awe-disabled", A().AjaxRadioList("Meal").Enabled(false).Str());
        }

        [Fact]
        public void Popups_buttons_calls_forms_and_tabs_render_their_scripts()
        {
            var a = A();
            // Popup params are serialized as JSON inside the onclick script, and the attribute is
            // HTML-encoded, hence &#39; and &quot;.
            Assert.Equal("<button onclick=\"awe.open(&#39;P&#39;, {params:{&quot;id&quot;:1}}, event)\" type=\"button\" class=\"awe-btn\" >Go</button>",
                a.Button().Text("Go").OnClick(a.OpenPopup("P").Params(new { id = 1 })).Str());
            // The popup init script sits in a hidden div whose id is the popup name plus -awein.
            Assert.StartsWith("<div id=\"P-awein\" style=\"display:none;\"><script type=\"text/javascript\">jQuery(function(){awe.ip({u:'/x'", a.InitPopup().Name("P").Url("/x").Str());
            Assert.Contains("type:'pf',ot:'OK',ct:'Cancel'", a.InitPopupForm().Name("PF").Url("/y").Str());
            Assert.Contains("awe.ic({i:'C-aweic',u:'/z'", a.InitCall("C").Url("/z").Str());
            Assert.Contains("awe.form({", a.Form().Str());
            // A controller context exists here while the _Tab partial renders through the helper's
            // own Html property.
            var controller = new ControllerTests.HomeController { ControllerContext = new Microsoft.AspNetCore.Mvc.ControllerContext(Mvc.Action()) };
            var tabs = a.Tabs().Name("T").Add("one's", "c1").Add("two", a.Html.Partial("_Tab", "2")).Str();
            // Tab captions are HTML-encoded, and a partial's output is embedded as the tab body.
            Assert.Contains("<div data-caption='one&#39;s' class='awe-tab '>c1</div><div data-caption='two' class='awe-tab '><p>tab 2</p>", tabs);
            Assert.EndsWith("awe.tabs({i:'T'});});</script>", tabs);
        }

        [Fact]
        public void Context_prefix_control_id_about_and_init_script()
        {
            // __aweconid in the query becomes the control id. Inside BeginContext it also becomes
            // the prefix on generated element ids, and disposing the context clears the prefix.
            var a = A("?__aweconid=Pop1");
            Assert.Equal("Pop1", a.GetControlId());
            using (a.BeginContext())
            {
                Assert.Equal("Pop1", a.GetContextPrefix().Str());
                Assert.Contains("id=\"Pop1Name\"", a.TextBox("Name").Str());
            }
            Assert.Equal(string.Empty, a.GetContextPrefix().Str());
            var b = A();
            // Without __aweconid, the prefix is controller plus action, for GET and POST alike.
            using (b.BeginContext()) Assert.Equal("HomeIndex", b.GetContextPrefix().Str());
            var post = Mvc.Action();
            post.HttpContext.Request.Method = "POST";
            var c = Mvc.Html(Model, post).Awe();
            using (c.BeginContext()) Assert.Equal("HomeIndex", c.GetContextPrefix().Str());
            Assert.StartsWith("Omu.AwesomeMvc Version: ", a.About().Str());
            Assert.Contains("awe.init('1.0.0', 'dll');", InitHelper.Render());
            Assert.Matches("using Trial version of .+ v\\. 1\\.0\\.0", InitHelper.Render());
        }

        [Fact]
        public void Metadata_attributes_and_provider_rules_reach_helpers_in_editor_templates()
        {
            // The rule is registered on a fresh AweMetaProvider instance, separate from the one
            // added in Mvc's services, and its title is still expected in the output.
            new AweMetaProvider().For<Edit>(o => o.Ruled, d => d["title"] = "From rule");
            var h = Mvc.Html(new Edit { Meal = 1 });
            Assert.Contains("t:'Pick a meal'", h.EditorFor(o => o.Meal).Str());
            // AweUrl's Controller replaces the conventional controller name in both URLs.
            Assert.Contains("getUrl:'/Meals/GetItem',searchUrl:'/Meals/Search'", h.EditorFor(o => o.Meal).Str());
            Assert.Contains("f:1", h.EditorFor(o => o.Meal).Str());
            Assert.Contains("t:'From rule'", h.EditorFor(o => o.Ruled).Str());
            Assert.Contains("searchUrl:'/Dishes/Search'", h.EditorFor(o => o.Meals).Str());
            // AweParent's Alias becomes the key sent for the Meal field, and AweParam adds x=7.
            Assert.Contains("data:{\"keys\":[\"m\"],\"vals\":[\"Meal\"],\"l\":[1]},pars:{ keys:['x'], vals:[7]}", h.EditorFor(o => o.City).Str());
            // AwesomeParents and AwesomeParameters take JSON strings and yield the same shape as
            // the typed attributes.
            Assert.Contains("data:{\"keys\":[\"c\"],\"vals\":[\"Country\"],\"l\":[1]},pars:{ keys:['y'], vals:[8]}", h.EditorFor(o => o.Street).Str());
            Assert.Contains("id=\"pTags\"", h.EditorFor(o => o.Tags).Str());
            Assert.Contains("ml:3", h.EditorFor(o => o.Chef).Str());
        }
    }
}
