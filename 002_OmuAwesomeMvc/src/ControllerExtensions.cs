using Microsoft.AspNetCore.Mvc;

namespace Omu.AwesomeMvc
{
    public static partial class ControllerExtensions {
        /// <summary>
        /// Renders the view as a partial view. The true flag passed to RenderView selects partial
        /// rendering.
        /// </summary>
        public static string RenderPartialView(this Controller controller, string viewName, object model = null) {
            return RenderView(controller, viewName, model, true);
        }
    }
}
