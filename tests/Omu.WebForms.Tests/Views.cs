using System.IO;
using System.Web.Mvc;
using Omu.AwesomeWebForms;

namespace Omu.WebForms.Tests
{
    /// <summary>
    /// The views the tests ask for, as a view engine: editor templates that call a helper on the
    /// template's own HtmlHelper, as a user's template does, and a view that writes its model.
    /// </summary>
    public class TestViews : IViewEngine
    {
        static TestViews()
        {
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new TestViews());
        }

        public static void Use() { }

        public ViewEngineResult FindPartialView(ControllerContext controllerContext, string partialViewName, bool useCache)
            => new ViewEngineResult(new View(partialViewName), this);

        public ViewEngineResult FindView(ControllerContext controllerContext, string viewName, string masterName, bool useCache)
            => new ViewEngineResult(new View(viewName), this);

        public void ReleaseView(ControllerContext controllerContext, IView view) { }

        private class View : IView
        {
            private readonly string name;

            public View(string name) { this.name = name; }

            public void Render(ViewContext viewContext, TextWriter writer)
            {
                var a = new HtmlHelper(viewContext, new Web.Container { ViewData = viewContext.ViewData }).Awe();
                if (name == "EditorTemplates/Lookup") writer.Write(a.Lookup(""));
                else if (name == "EditorTemplates/AjaxDropdown") writer.Write(a.AjaxDropdown(""));
                else if (name == "EditorTemplates/Autocomplete") writer.Write(a.Autocomplete(""));
                else writer.Write(name + ":" + viewContext.ViewData.Model);
            }
        }
    }
}
