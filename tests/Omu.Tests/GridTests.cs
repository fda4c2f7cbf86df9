/*
 * Exercises grid markup and GridModelBuilder over seven in-memory rows, and calls the dynamic
 * ordering in Dlinq directly. Rows() builds a fresh queryable on each call. Odd ids are in France
 * and even ids in Italy, so sort, page, group and tree results can be traced by hand.
 */
using System;
using System.IO;
using System.Linq;
using Omu.AwesomeMvc;
using Xunit;

namespace Omu.Tests
{
    public class Row
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Country { get; set; }
        public Row Chef { get; set; }
    }

    public class GridTests
    {
        /// <summary>
        /// The chef name is "c" plus 10 minus the id, so chef names run opposite to ids: id 7 gets
        /// c3, the lowest, and id 1 gets c9.
        /// </summary>
        private static IQueryable<Row> Rows() => Enumerable.Range(1, 7).Select(i => new Row
        {
            Id = i,
            Name = "n" + i,
            Country = i % 2 == 0 ? "Italy" : "France",
            Chef = new Row { Name = "c" + (10 - i) }
        }).AsQueryable();

        [Fact]
        public void Grid_renders_markup_and_init_script_with_convention_url()
        {
            var s = Mvc.Html<Row>().Awe().Grid("Meals").PageSize(5).Columns(new Column { Bind = "Name" }, new Column { Bind = "Id", Width = 100 }, new Column { Bind = "Country", PercentWidth = 50 }).Str();
            Assert.StartsWith("<div id=\"Meals\" class=\"awe-grid awe-nh\"", s);
            // No URL is set, so the expected data URL is built from the grid name plus a Grid
            // suffix and GetItems.
            Assert.Contains("awe.grid({type:'grid',url:'/MealsGrid/GetItems'", s);
            Assert.Contains("\"P\":\"Name\"", s);
            Assert.Contains("ps:5", s);
            Assert.Matches("\"P\":\"Country\"[^}]*\"W\":190,", s);
        }

        [Fact]
        public void GridModelBuilder_sorts_pages_and_groups_through_dlinq()
        {
            // Country ascending then Id descending puts France 7,5,3,1 before Italy 6,4,2. Page 2
            // at size 2 is ids 3 and 1, and seven rows at two per page round up to four pages.
            var g = new GridParams { Page = 2, PageSize = 2, Paging = true, SortNames = new[] { "Country", "Id" }, SortDirections = new[] { "asc", "desc" } };
            var m = new GridModelBuilder<Row>(Rows(), g) { KeyProp = o => o.Id }.BuildModel();
            Assert.Equal(4, m.PageCount);
            Assert.Equal(new[] { 3, 1 }, m.Data.Items.Cast<Row>().Select(o => o.Id));

            // Grouping a column makes one group per distinct value, and the default header pairs
            // the bind name with that value.
            var grouped = new GridModelBuilder<Row>(Rows(), new GridParams { Page = 1, PageSize = 10, Paging = true, Columns = new[] { new Column { Bind = "Country", Group = true, Sort = Sort.Asc } } }).BuildModel();
            Assert.Equal(new[] { "Country: France", "Country: Italy" }, grouped.Data.Groups.Select(o => o.Header.Content));
        }

        [Fact]
        public void GridModelBuilder_maps_footers_tree_nodes_and_the_key_item()
        {
            var all = Rows().ToList();
            // The Header "Land" replaces the bind name as the label MakeHeader receives. France
            // holds ids 1,3,5,7 and Italy 2,4,6, giving counts 4 and 3. MakeFooter over the whole
            // set counts 7, and Map turns each row into its Name.
            var g = new GridParams { Page = 1, PageSize = 10, Paging = true, Columns = new[] { new Column { Bind = "Country", Group = true, Header = "Land", Sort = Sort.Asc } } };
            var m = new GridModelBuilder<Row>(Rows(), g)
            {
                Map = o => o.Name,
                MakeHeader = i => new GroupHeader { Content = i.Header + "=" + i.Items.Count() },
                MakeFooter = i => i.Items.Count()
            }.BuildModel();
            Assert.Equal(7, m.Data.Footer);
            Assert.Equal(new[] { "Land=4", "Land=3" }, m.Data.Groups.Select(o => o.Header.Content));
            Assert.Equal(new object[] { "n1", "n3", "n5", "n7" }, m.Data.Groups.First().Items);

            var tree = new GridModelBuilder<Row>(all.Where(o => o.Id <= 2).AsQueryable(), new GridParams { Page = 1 })
            {
                KeyProp = o => o.Id,
                GetChildren = (o, level) => o.Id == 1 ? all.Where(c => c.Id == 5).AsQueryable() : o.Id == 2 ? Awe.LazyNode : null
            }.BuildModel();
            Assert.Equal(new[] { 3, 1 }, tree.Data.Groups.Select(o => o.Nt));
            Assert.True(tree.Data.Groups.First().Header.Collapsed);
            Assert.Equal(5, ((Row)tree.Data.Groups.Last().Items.Single()).Id);

            // Setting Key switches the result to the single item from GetItem; all[3] is the row
            // with id 4. Without GetItem, the same call throws NullReferenceException.
            var key = new GridModelBuilder<Row>(Rows(), new GridParams { Key = "4" }) { GetItem = () => all[3] }.BuildModel();
            Assert.Equal(4, ((Row)key.Data.Items.Single()).Id);
            Assert.Throws<NullReferenceException>(() => new GridModelBuilder<Row>(Rows(), new GridParams { Key = "4" }).BuildModel());
        }

        [Fact]
        public void Dlinq_orders_by_dotted_paths_and_comma_separated_binds()
        {
            // Sorting by the dotted path Chef.Name puts id 7 first, because its chef c3 sorts
            // lowest.
            var byChef = Omu.AwesomeMvc.DynamicQuery.Dlinq.OrderBy(Rows(), new[] { new[] { "Chef.Name", "asc" } });
            Assert.Equal(7, byChef.First().Id);
            // The direction applies to every comma-separated bind: Italy comes before France, and
            // each country lists its ids in descending order.
            var byBoth = Omu.AwesomeMvc.DynamicQuery.Dlinq.OrderBy(Rows(), new[] { new[] { "Country,Id", "desc" } });
            Assert.Equal(new[] { 6, 4, 2, 7, 5, 3, 1 }, byBoth.Select(o => o.Id));
        }

        [Fact]
        public void GridModelBuilder_rejects_sort_names_without_matching_directions()
        {
            // One sort name with no directions already fails in the constructor, before BuildModel
            // is called.
            Assert.Throws<InvalidDataException>(() => new GridModelBuilder<Row>(Rows(), new GridParams { SortNames = new[] { "Id" } }));
        }
    }
}
