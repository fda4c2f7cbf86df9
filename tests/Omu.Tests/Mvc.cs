/*
 * Builds one service provider for the whole test run and hands out fresh action contexts and HTML
 * helpers bound to it. MakeServices registers a diagnostic listener, a hosting environment and
 * logging for MVC, adds AweMetaProvider as a metadata details provider, and registers this
 * assembly as an application part. Action() makes a GET HttpContext with its own service scope and
 * Home/Index route data. Html() builds ViewData, TempData and a ViewContext over a no-op view,
 * then contextualizes a helper resolved from that scope. Str() turns any rendered content into a
 * string.
 */
using System.Diagnostics;
using System.IO;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Omu.AwesomeMvc;

namespace Omu.Tests
{
    /// <summary>
    /// The host's part for the tests: MVC's services with this assembly's compiled views, and
    /// a real IHtmlHelper contextualized with a ViewContext of the Home controller's Index action.
    /// </summary>
    public static class Mvc
    {
        /// <summary>
        /// Static, so every test shares the same provider, the same registered AweMetaProvider and
        /// the same compiled views.
        /// </summary>
        private static readonly ServiceProvider Services = MakeServices();

        private static ServiceProvider MakeServices()
        {
            var services = new ServiceCollection();
            services.AddSingleton(new DiagnosticListener("Omu.Tests"));
            // DiagnosticSource resolves to the same listener instance, so both service types
            // observe one source.
            services.AddSingleton<DiagnosticSource>(p => p.GetService<DiagnosticListener>());
            services.AddSingleton<IWebHostEnvironment>(new Env());
            services.AddLogging();
            // The application part lets MVC find the views compiled into this test assembly, such
            // as _Hello and _Tab.
            services.AddControllersWithViews(o => o.ModelMetadataDetailsProviders.Add(new AweMetaProvider()))
                .AddApplicationPart(typeof(Mvc).Assembly);
            return services.BuildServiceProvider();
        }

        public static ActionContext Action(string query = null)
        {
            // Each call creates a new scope, so scoped services are not shared between helpers
            // made from different contexts.
            var http = new DefaultHttpContext { RequestServices = Services.CreateScope().ServiceProvider };
            http.Request.Method = "GET";
            // QueryString throws unless a non-empty value starts with "?", so callers must pass
            // "?__aweconid=Pop1" rather than the bare pair.
            if (query != null) http.Request.QueryString = new QueryString(query);
            var rd = new RouteData();
            rd.Values["controller"] = "Home";
            rd.Values["action"] = "Index";
            // Adding a Route with the conventional template gives URL generation a router for
            // these route values.
            rd.Routers.Add(new Route(new RouteHandler(c => null), "{controller}/{action}/{id?}", http.RequestServices.GetService<IInlineConstraintResolver>()));
            return new ActionContext(http, rd, new ControllerActionDescriptor { ControllerName = "Home", ActionName = "Index" });
        }

        public static IHtmlHelper<T> Html<T>(T model = default, ActionContext ac = null)
        {
            ac ??= Action();
            var vd = new ViewDataDictionary<T>(ac.HttpContext.RequestServices.GetService<Microsoft.AspNetCore.Mvc.ModelBinding.IModelMetadataProvider>(), ac.ModelState) { Model = model };
            var tempData = new TempDataDictionary(ac.HttpContext, ac.HttpContext.RequestServices.GetService<ITempDataProvider>());
            // Output from this ViewContext goes to a throwaway StringWriter; helpers are rendered
            // through Str() instead.
            var vc = new ViewContext(ac, new NoView(), vd, tempData, new StringWriter(), new HtmlHelperOptions());
            var html = ac.HttpContext.RequestServices.GetRequiredService<IHtmlHelper<T>>();
            ((IViewContextAware)html).Contextualize(vc);
            return html;
        }

        public static string Str(this Microsoft.AspNetCore.Html.IHtmlContent c)
        {
            var sw = new StringWriter();
            // HtmlEncoder.Default is used, so expected strings contain entities such as &#39; and
            // &quot;.
            c.WriteTo(sw, System.Text.Encodings.Web.HtmlEncoder.Default);
            return sw.ToString();
        }

        /// <summary>
        /// Stands in as the current view: it has an empty path and renders nothing.
        /// </summary>
        private class NoView : Microsoft.AspNetCore.Mvc.ViewEngines.IView
        {
            public string Path => string.Empty;
            public System.Threading.Tasks.Task RenderAsync(ViewContext context) => System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Both roots point at the working directory, but NullFileProvider means no files are read
        /// from disk.
        /// </summary>
        private class Env : IWebHostEnvironment
        {
            public string WebRootPath { get; set; } = Directory.GetCurrentDirectory();
            public IFileProvider WebRootFileProvider { get; set; } = new NullFileProvider();
            public string ApplicationName { get; set; } = typeof(Mvc).Assembly.GetName().Name;
            public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
            public string ContentRootPath { get; set; } = Directory.GetCurrentDirectory();
            public string EnvironmentName { get; set; } = "Development";
        }
    }
}
