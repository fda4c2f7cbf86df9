/*
 * Checks that a controller holding only an action context can render a named partial view with a
 * string model into HTML text.
 */
using Microsoft.AspNetCore.Mvc;
using Omu.AwesomeMvc;
using Xunit;

namespace Omu.Tests
{
    public class ControllerTests
    {
        public class HomeController : Controller { }

        [Fact]
        public void RenderPartialView_renders_the_view_with_its_model()
        {
            var c = new HomeController { ControllerContext = new ControllerContext(Mvc.Action()) };
            Assert.Equal("<b>Hello World</b>", c.RenderPartialView("_Hello", "World").Trim());
        }
    }
}
