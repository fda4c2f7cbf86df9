<%@ WebHandler Language="C#" Class="MealsHandler" %>
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using Omu.AwesomeMvc;
using Omu.AwesomeWebForms;

// Serves the items that Meal and Meals load and, asked for details, the Details popup's content.
public class MealsHandler : IHttpHandler
{
    private static readonly string[] Meals = { "Pizza", "Pasta", "Paella", "Ramen" };

    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        if (context.Request["details"] != null)
        {
            context.Response.Write("<p>" + Meals.Length + " meals: " + string.Join(", ", Meals) + "</p>");
            return;
        }

        context.Response.ContentType = "application/json";
        context.Response.Write(new JavaScriptSerializer().Serialize(new AweItems { Items = Meals.Select((o, i) => new KeyContent(i + 1, o)) }));
    }
}
