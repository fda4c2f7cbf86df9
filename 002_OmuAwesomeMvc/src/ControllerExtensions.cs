/*
 * Renders a view by name to a string outside the normal result flow. The view engine comes from
 * the request's services, the view is found through the controller's context, and it is rendered
 * into a StringWriter, blocking until done.
 */
using System;
using System.IO;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.DependencyInjection;

namespace Omu.AwesomeMvc
{
    public static partial class ControllerExtensions {
        /// <summary>
        /// Renders the view to a string; the model goes in a copy of the controller's ViewData.
        /// </summary>
        public static string RenderView(this Controller controller, string viewName, object model = null, bool partial = false) {
            var engine = controller.HttpContext.RequestServices.GetRequiredService<ICompositeViewEngine>();
            // The last argument is isMainPage, which is true unless a partial is requested.
            var viewResult = engine.FindView(controller.ControllerContext, viewName, !partial);
            if (!viewResult.Success) {
                // The message lists every location that was searched, one per line.
                throw new InvalidOperationException("The view '" + viewName + "' was not found. The following locations were searched: " + string.Join("\n", viewResult.SearchedLocations));
            }

            using (var sw = new StringWriter()) {
                var viewData = new ViewDataDictionary(controller.ViewData) { Model = model };
                var viewContext = new ViewContext(controller.ControllerContext, viewResult.View, viewData, controller.TempData, sw, new HtmlHelperOptions());
                // GetAwaiter().GetResult() blocks the calling thread until rendering finishes, and
                // only then is the writer's text read.
                viewResult.View.RenderAsync(viewContext).GetAwaiter().GetResult();
                return sw.ToString();
            }
        }

        /// <summary>
        /// Same as RenderView with partial set to true.
        /// </summary>
        public static string RenderPartialView(this Controller controller, string viewName, object model = null) {
            return RenderView(controller, viewName, model, true);
        }
    }
}
