/*
 * Fakes an MVC host for tests, with no web server behind it. The static constructor registers the
 * default route. Controller builds a GET request for /Home/Index with route values and an optional
 * query string. View wraps a model in a ViewContext over that controller context. Html and Untyped
 * hand back HtmlHelpers whose container shares the ViewContext's ViewData.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Omu.WebForms.Tests
{
    /// <summary>
    /// The host's part for the tests: a request for /Home/Index, the default route, and MVC
    /// HtmlHelpers over a ViewContext, as a typed or untyped view gets them.
    /// </summary>
    public static class Web
    {
        /// <summary>
        /// Runs once, before any member of Web is first used, so the route that Controller reads
        /// from RouteTable.Routes[0] already exists.
        /// </summary>
        static Web()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }

        public class Request : HttpRequestBase
        {
            private readonly NameValueCollection query, form = new NameValueCollection();

            /// <summary>
            /// A null query parses as an empty string, which gives an empty collection; "id=5"
            /// gives query["id"] == "5".
            /// </summary>
            public Request(string query) { this.query = HttpUtility.ParseQueryString(query ?? string.Empty); }
            public override string ApplicationPath => "/";
            public override string AppRelativeCurrentExecutionFilePath => "~/Home/Index";
            public override string PathInfo => string.Empty;
            public override string HttpMethod => "GET";
            public override NameValueCollection QueryString => query;
            public override NameValueCollection Form => form;
            public override NameValueCollection ServerVariables => new NameValueCollection();
            public override Uri Url => new Uri("http://localhost/Home/Index");
            /// <summary>
            /// Looks in the query string first, then the form. Nothing here adds to the form, so
            /// only query keys are found.
            /// </summary>
            public override string this[string key] => query[key] ?? form[key];
        }

        public class Response : HttpResponseBase
        {
            /// <summary>
            /// Returns paths unchanged, so generated URLs come out exactly as routing builds them.
            /// </summary>
            public override string ApplyAppPathModifier(string virtualPath) => virtualPath;
        }

        public class Context : HttpContextBase
        {
            private readonly Request request;
            private readonly Response response = new Response();
            private readonly Hashtable items = new Hashtable();

            public Context(string query) { request = new Request(query); }
            public override HttpRequestBase Request => request;
            public override HttpResponseBase Response => response;
            public override IDictionary Items => items;
        }

        public class Container : IViewDataContainer
        {
            public ViewDataDictionary ViewData { get; set; }
        }

        public static ControllerContext Controller(string query = null)
        {
            var rd = new RouteData(RouteTable.Routes[0], new MvcRouteHandler());
            rd.Values["controller"] = "Home";
            rd.Values["action"] = "Index";
            var controller = new HomeController();
            controller.ControllerContext = new ControllerContext(new Context(query), rd, controller);
            // Value providers read the controller and action values set above.
            controller.ValueProvider = new RouteDataValueProvider(controller.ControllerContext);
            return controller.ControllerContext;
        }

        public static ViewContext View(object model, ControllerContext cc = null)
        {
            var vd = new ViewDataDictionary(model);
            // With no context given, a fresh one is built with an empty query. NoView and the
            // StringWriter only fill the ViewContext's required arguments.
            return new ViewContext(cc ?? Controller(), new NoView(), vd, new TempDataDictionary(), new StringWriter());
        }

        public static HtmlHelper<T> Html<T>(T model, ControllerContext cc = null)
        {
            var vc = View(model, cc);
            var vd = new ViewDataDictionary<T>(model);
            // Swaps in typed ViewData so that the ViewContext and the helper's container hold the
            // same dictionary.
            vc.ViewData = vd;
            return new HtmlHelper<T>(vc, new Container { ViewData = vd }, RouteTable.Routes);
        }

        public static HtmlHelper Untyped(object model)
        {
            var vc = View(model);
            return new HtmlHelper(vc, new Container { ViewData = vc.ViewData }, RouteTable.Routes);
        }

        public class HomeController : Controller { }

        private class NoView : IView
        {
            public void Render(ViewContext viewContext, TextWriter writer) { }
        }
    }
}
