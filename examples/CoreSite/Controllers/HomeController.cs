/*
 * Holds the Meal model and HomeController, which owns the static Meals array that every demo
 * controller reads. The page's grid gets its rows from GetItems, which hands that array and the
 * grid parameters to GridModelBuilder with Id as the key, and Details passes the meal count to a
 * partial view.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Omu.AwesomeMvc;

namespace CoreSite.Controllers
{
    public class Meal
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Country { get; set; }
        public string Chef { get; set; }
        public DateTime Date { get; set; }
    }

    public class HomeController : Controller
    {
        /// <summary>
        /// Builds 25 meals; Country cycles on i % 3 (i = 1 gives Italy, i = 3 France) and Chef on i
        /// % 4 (i = 4 gives Anna), and Date lies i days after a fixed start.
        /// </summary>
        internal static readonly Meal[] Meals = Enumerable.Range(1, 25).Select(i => new Meal
        {
            Id = i,
            Name = "Meal " + i,
            Country = new[] { "France", "Italy", "Spain" }[i % 3],
            Chef = new[] { "Anna", "Bruno", "Carla", "Dario" }[i % 4],
            Date = new DateTime(2026, 1, 1).AddDays(i)
        }).ToArray();

        public IActionResult Index()
        {
            return View();
        }

        public IActionResult GetItems(GridParams g)
        {
            return Json(new GridModelBuilder<Meal>(Meals.AsQueryable(), g) { KeyProp = o => o.Id }.Build());
        }

        public IActionResult Details()
        {
            // The partial view's model is the count, 25.
            return PartialView(Meals.Length);
        }
    }
}
