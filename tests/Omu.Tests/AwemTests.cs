/*
 * xUnit tests for the filter builder, the search expression helpers, model validation, export
 * names, the validation rule builder, option serialization and the VB.NET lookup action names.
 * Parallel runs are turned off because some tests change static Settings and restore them in
 * finally blocks.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Omu.Awem.Export;
using Omu.Awem.Helpers;
using Omu.Awem.Utils;
using Omu.AwesomeMvc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Omu.Tests
{
    public class Dish
    {
        public string Name { get; set; }
        public int Price { get; set; }
        public DateTime Date { get; set; }
        public Dish Chef { get; set; }
    }

    public class DishFilter : FilterPrm
    {
        public string Name { get; set; }
        public object Price { get; set; }
        public string PriceOp { get; set; }
        public object Date { get; set; }
        public string DateOp { get; set; }
        public string Kind { get; set; }
    }

    public class Edited
    {
        [Required(ErrorMessage = "name?")] public string Name { get; set; }
        [Range(1, 10, ErrorMessage = "1-10")] public int Count { get; set; }
    }

    [CustomValidation(typeof(Whole), nameof(Check))]
    public class Whole
    {
        public static ValidationResult Check(Whole o) => new ValidationResult("whole?");
    }

    public class AwemTests
    {
        /// <summary>
        /// Three dishes, two of them cooked by chef Ann; "pizza" is lower case so that case
        /// handling shows up in the string tests.
        /// </summary>
        private static IQueryable<Dish> Dishes() => new[]
        {
            new Dish { Name = "Pasta", Price = 5, Date = new DateTime(2026, 1, 1), Chef = new Dish { Name = "Ann" } },
            new Dish { Name = "pizza", Price = 9, Date = new DateTime(2026, 2, 1), Chef = new Dish { Name = "Bob" } },
            new Dish { Name = "Soup", Price = 3, Date = new DateTime(2026, 3, 1), Chef = new Dish { Name = "Ann" } },
        }.AsQueryable();

        [Fact]
        public async Task FilterBuilder_applies_rules_in_order_and_gives_each_its_options()
        {
            // Price > 3 drops Soup and Date <= the second dish's date keeps Pasta and pizza; the
            // Kind rule then keeps Price < 9, leaving only Pasta.
            var f = new DishFilter { Forder = new[] { "Price", "Date", "Kind" }, Price = 3, PriceOp = ">", Date = new DateTime(2026, 2, 1), DateOp = "<=", Kind = "x" };
            var fb = new FilterBuilder<Dish> { Filter = f, Query = Dishes() }
                .NumericOpFilter("Price").DateOpFilter("Date")
                .Add("Kind", new FilterRule<Dish> { QueryValFunc = v => o => o.Price < 9, GetData = q => Task.FromResult<object>(q.Count()) });
            fb.Add("Names", new FilterRule<Dish> { GetData = q => Task.FromResult<object>(string.Join(",", q.Select(o => o.Name))) });
            var res = await fb.ApplyAsync();
            Assert.Equal(new[] { "Pasta" }, res.Select(o => o.Name));
            // 2, not 1, so each rule's data is computed on the query as it stood before the rule's
            // own filter.
            Assert.Equal(2, fb.Data["Kind"]);
            // "Names" is not in Forder, so its data sees the fully filtered query.
            Assert.Equal("Pasta", fb.Data["Names"]);
            Assert.Equal(2, fb.GetQueryFor("Date").Count());
            // The grid data's "data" property is read through reflection and must be the same
            // dictionary instance as Data.
            Assert.Same(fb.Data, fb.GetGridData().GetType().GetProperty("data").GetValue(fb.GetGridData()));
        }

        [Fact]
        public void StringFilter_follows_StringFilterIgnoreCase()
        {
            var f = new DishFilter { Forder = new[] { "Name" }, Name = "P" };
            try
            {
                Settings.StringFilterIgnoreCase = true;
                var ignoring = new FilterBuilder<Dish> { Filter = f, Query = Dishes() }.StringFilter("Name");
                // Ignoring case, all three names contain "p", Soup included.
                Assert.Equal(3, ignoring.GetQueryFor(null).Count());
            }
            finally
            {
                Settings.StringFilterIgnoreCase = false;
            }
            var exact = new FilterBuilder<Dish> { Filter = f, Query = Dishes() }.StringFilter("Name");
            // Exact matching leaves only "Pasta"; this runs after the finally block has reset the
            // setting.
            Assert.Equal(new[] { "Pasta" }, exact.GetQueryFor(null).Select(o => o.Name));
        }

        [Fact]
        public void OpFilter_rejects_an_unknown_operator()
        {
            var f = new DishFilter { Forder = new[] { "Price" }, Price = 3, PriceOp = "~" };
            var fb = new FilterBuilder<Dish> { Filter = f, Query = Dishes() }.OpFilter<Dish, int>("Price");
            // The unknown operator throws only when the query is built, not when the filter is
            // added.
            Assert.Throws<ArgumentException>(() => fb.GetQueryFor(null));
        }

        [Fact]
        public void AweExprUtil_builds_search_expressions()
        {
            // The dotted path "Chef.Name" reaches the nested property; Ann cooks two dishes.
            Assert.Equal(2, Dishes().Count(AweExprUtil.ContainsExpr<Dish>("Ann", "Chef.Name")));
            // 3 shows IndexOf ignores case: Pasta, pizza and Soup all contain "p" or "P".
            Assert.Equal(3, Dishes().Count(AweExprUtil.IndexOf<Dish>("P", new Expression<Func<Dish, string>>[] { o => o.Name })));
            // Any listed property may match: pizza through chef Bob and Soup through its own name.
            Assert.Equal(2, Dishes().Count(AweExprUtil.ContainsExpr<Dish>("o", new Expression<Func<Dish, string>>[] { o => o.Name, o => o.Chef.Name })));
            // Every word must appear: "as" and "ta" are both in only "Pasta".
            Assert.Equal(new[] { "Pasta" }, Dishes().Where(AweExprUtil.ContainsWordsAndExpr<Dish>(new[] { "as", "ta" }, o => o.Name)).Select(o => o.Name));
        }

        [Fact]
        public void ModelUtil_validates_into_inline_errors()
        {
            Assert.True(ModelUtil.Validate(new Edited { Name = "a", Count = 2 }).IsValid());
            var state = ModelUtil.Validate(new Edited { Count = 11 });
            Assert.False(state.IsValid());
            // Missing Name and Count 11 give one message for each property, keyed by the property
            // name.
            Assert.Equal("{\"errors\":{\"Name\":[\"name?\"],\"Count\":[\"1-10\"]}}", JsonConvert.SerializeObject(state.ToInlineErrors()));
            // A class-level CustomValidation error is keyed by the empty string.
            Assert.Equal("{\"errors\":{\"\":[\"whole?\"]}}", JsonConvert.SerializeObject(ModelUtil.Validate(new Whole()).ToInlineErrors()));
        }

        [Fact]
        public void Export_descriptions_strip_binds_to_model_names()
        {
            var c = new ExpColumn { Name = "Chef.Name" };
            // A dotted bind keeps its dots in the header, loses them in the model name, and the
            // width defaults to 140.
            Assert.Equal(("Chef.Name", "ChefName", 140f), (c.Header, c.ModelPropName, c.Width));
            // The trailing "()" is removed, so "Count()" becomes "Count".
            Assert.Equal(new[] { "ChefName", "Count" }, new GridExpParams { VisNames = new[] { "Chef.Name", "Count()" } }.GetVisNames());
        }

        [Fact]
        public void VldRulesBld_collects_rules_and_relations()
        {
            var b = new VldRulesBld().Prop("Name", "req", "needed").Prop("Name", "max", "long").Relate("From", "To");
            Assert.Equal(new[] { "req", "max" }, b.AdditRules["Name"].Keys);
            Assert.Equal(new[] { "To" }, b.Related["From"]);
            // Adding the same rule key twice for a property throws.
            Assert.Throws<ArgumentException>(() => b.Prop("Name", "req", "again"));
        }

        [Fact]
        public void Option_builders_and_Oitem_flags_serialize()
        {
            var dd = new DropdownListOpt().Favs(2).Parent("Country").Parameter("x", 1).RemoteSearch("/s");
            var json = JsonConvert.SerializeObject(dd);
            Assert.Contains("\"Favs\":{\"Count\":2,", json);
            // Parent defaults to the alias "parent", with LoadOnChange and Context on.
            Assert.Contains("\"Parents\":[{\"Id\":\"Country\",\"Alias\":\"parent\",\"LoadOnChange\":true,\"Context\":true}]", json);
            Assert.Contains("\"SearchFunc\":{\"Url\":\"/s\",\"Name\":\"aweUtils.osearch\"", json);
            // Buttons keep the order they were added in.
            Assert.Equal(new[] { "a", "b" }, new PopupBaseOpt().Button("a", "f1").Button("b", "f2").Buttons.Select(o => o.Text));

            var item = new Oitem(1, "<b>") { Lazy = true, NonVal = true, Items = new[] { new Oitem(2, "c") } };
            var ij = System.Text.Json.JsonSerializer.Serialize(item);
            // The l, cl and nv keys are written as 1.
            Assert.Contains("\"l\":1,\"cl\":1,\"nv\":1", ij);
            Assert.Contains("\"k\":\"1\",\"c\":\"\\u0026lt;b\\u0026gt;\"", ij);
        }

        [Fact]
        public void VbNetUtil_points_lookups_at_SearchItems_and_SelectedItems()
        {
            try
            {
                // Changes static Settings, so the finally block puts back "Search" and "Selected"
                // for the tests that follow.
                VbNetUtil.AdjustLookupActionNames();
                Assert.Contains("/MealLookup/SearchItems", Mvc.Html<object>().Awe().Lookup("Meal").Str());
                var m = Mvc.Html<object>().Awe().MultiLookup("Meals").Str();
                Assert.Contains("searchUrl:'/MealsMultiLookup/SearchItems'", m);
                Assert.Contains("/MealsMultiLookup/SelectedItems", m);
            }
            finally
            {
                Settings.Lookup.SearchAction = "Search";
                Settings.MultiLookup.SelectedAction = "Selected";
            }
        }
    }
}
