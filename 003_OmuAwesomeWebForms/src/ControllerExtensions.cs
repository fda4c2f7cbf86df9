/*
 * Renders an MVC view or partial view to a string instead of to the response. It uses the
 * controller's context, a copy of its ViewData entries, its TempData and a caller-given model.
 * RenderPartialView is RenderView with partial set and no master.
 */
#region using

using System;
using System.Web.Mvc;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;

#endregion

namespace Omu.AwesomeWebForms
{
    public static class ControllerExtensions
    {
        /// <summary>
        /// Applied to the rendered text to delete whitespace runs, such as tab runs and runs of
        /// spaces or line breaks between a '&gt;' and the next '&lt;'.
        /// </summary>
        static readonly Regex WhiteSpaceRegex = new Regex("(?<=[^])\\t{2,}|(?<=[>])\\s{2,}(?=[<])|(?<=[>])\\s{2,11}(?=[<])|(?=[\\n])\\s{2,}");

        public static string RenderView(this Controller controller, string viewName, object model = null,
                                        string master = null, bool partial = false, bool removeWhiteSpace = true)
        {
            // Entries are copied into a new dictionary, so setting Model here leaves the
            // controller's own ViewData unchanged.
            var viewData = new ViewDataDictionary();
            foreach (var data in controller.ViewData.Keys)
            {
                viewData.Add(data, controller.ViewData[data]);
            }
            viewData.Model = model;

            using (var sw = new StringWriter())
            {
                // For a partial view the master argument is not used.
                var viewResult = partial
                                     ? ViewEngines.Engines.FindPartialView(controller.ControllerContext, viewName)
                                     : ViewEngines.Engines.FindView(controller.ControllerContext, viewName, master);

                // When no view is found this throws, listing each location the engines searched,
                // one per line.
                if (viewResult.View == null)
                {
                    throw new InvalidOperationException("The view '" + viewName + "' or its master was not found or no view engine supports the searched locations. The following locations were searched: " + string.Join("\n", viewResult.SearchedLocations));
                }

                var viewContext = new ViewContext(controller.ControllerContext, viewResult.View, viewData,
                                                  controller.TempData, sw);
                viewResult.View.Render(viewContext, sw);
                // The buffered output is returned either as is or with every regex match removed.
                return removeWhiteSpace ? WhiteSpaceRegex.Replace(sw.GetStringBuilder().ToString(), string.Empty) : sw.GetStringBuilder().ToString();
            }
        }

        public static string RenderPartialView(this Controller controller, string viewName, object model = null, bool removeWhiteSpace = true)
        {
            return controller.RenderView(viewName, model, null, true, removeWhiteSpace);            
        }
    }
}
