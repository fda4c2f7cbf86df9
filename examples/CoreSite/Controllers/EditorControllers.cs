/*
 * Controllers that return JSON for editors, all reading the in-memory HomeController.Meals: a
 * single lookup, a multi lookup, a country ajax dropdown and a chef autocomplete. Both lookups
 * share Page, which filters meal names case-insensitively, takes a page of 10 and reports whether
 * more remain. The multi lookup splits the meals on the selected ids, so search results never
 * repeat chosen items and Selected returns exactly those chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Omu.AwesomeMvc;

namespace CoreSite.Controllers
{
    public class MealLookupController : Controller
    {
        public IActionResult GetItem(int? v)
        {
            // A null or unknown v leaves meal null, and the reply is a KeyContent with a null id
            // and name.
            var meal = HomeController.Meals.FirstOrDefault(o => o.Id == v);
            return Json(new KeyContent(meal?.Id, meal?.Name));
        }

        public IActionResult Search(string search, int page = 1)
        {
            return Json(Page(HomeController.Meals, search, page));
        }

        /// <summary>
        /// A null search becomes "", which matches every name. With 25 matches, page 2 returns
        /// items 11 to 20 and More is true because 25 &gt; 20; page 3 gives 21 to 25 and More is
        /// false.
        /// </summary>
        internal static AjaxListResult Page(IEnumerable<Meal> meals, string search, int page)
        {
            var items = meals.Where(o => o.Name.Contains(search ?? "", StringComparison.OrdinalIgnoreCase)).AsQueryable();
            return new AjaxListResult
            {
                Items = AweUtil.GetPage(items, page, 10).Select(o => new KeyContent(o.Id, o.Name)).ToArray(),
                More = items.Count() > page * 10
            };
        }
    }

    public class MealsMultiLookupController : Controller
    {
        public IActionResult GetItems(int[] v)
        {
            return Json(HomeController.Meals.Where(o => v.Contains(o.Id)).Select(o => new KeyContent(o.Id, o.Name)));
        }

        public IActionResult Search(string search, int[] selected, int page = 1)
        {
            return Json(MealLookupController.Page(HomeController.Meals.Where(o => !selected.Contains(o.Id)), search, page));
        }

        public IActionResult Selected(int[] selected)
        {
            // Chosen items are always read from page 1 with no search text.
            return Json(MealLookupController.Page(HomeController.Meals.Where(o => selected.Contains(o.Id)), null, 1));
        }
    }

    public class CountryAjaxDropdownController : Controller
    {
        public IActionResult GetItems(int? parent)
        {
            var countries = HomeController.Meals.Select(o => o.Country).Distinct();
            // Value preselects the country of the meal whose Id equals parent; a null or unknown
            // parent gives a null Value.
            return Json(new AweItems { Items = countries.Select(o => new KeyContent(o, o)), Value = HomeController.Meals.FirstOrDefault(o => o.Id == parent)?.Country });
        }
    }

    public class ChefAutocompleteController : Controller
    {
        public IActionResult GetItems(string v)
        {
            // Matches chef names by prefix, ignoring case; a null v matches every chef.
            return Json(HomeController.Meals.Select(o => o.Chef).Distinct().Where(o => o.StartsWith(v ?? "", StringComparison.OrdinalIgnoreCase)).Select(o => new KeyContent(o, o)));
        }
    }
}
