/*
 * Builds the script block that starts the client library. It calls awe.init with the version from
 * Autil.GetVersion(3). Once the DOM is ready, jQuery appends a fixed-position trial-version link
 * to the page body.
 */
using System.Text;

namespace Omu.AwesomeWebForms
{
    public class InitHelper
    {
        public static string Render()
        {
            var sb = new StringBuilder();
            var version = Autil.GetVersion(3);
            sb.AppendLine("<script>");
            sb.AppendLine(string.Format("awe.init('{0}', 'dll');", version));
            sb.AppendLine("$(function(){");
            sb.AppendLine(
                "$('body').append('<a style=\"background:white;padding:0;color:blue;font-size:11px;z-index:100000;position:fixed;right:0;bottom:0;\" href=\"https://www.ui-controls.example\">using Trial version of ASP.net Awesome v. " +
                version + "</a>');");
            sb.AppendLine("});</script>");
            return sb.ToString();
        }
    }
}
