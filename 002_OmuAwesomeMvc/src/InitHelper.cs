/*
 * Builds a script block that calls awe.init with the version from Autil.GetVersion(3). Once the
 * DOM is ready, the script appends a fixed-position notice link showing that version to the page
 * body.
 */
using System.Text;

namespace Omu.AwesomeMvc
{
    public class InitHelper
    {
        public static string Render()
        {
			var sb = new StringBuilder();
			string v = Autil.GetVersion(3);
			sb.AppendLine("<script>");
			sb.AppendLine(string.Format("awe.init('{0}', 'dll');", v));
			sb.AppendLine("$(function(){");
			sb.AppendLine( "$('body').append('<a style=\"background:white;padding:0;color:blue;font-size:11px;z-index:100000;position:fixed;right:0;bottom:0;\" href=\"https://www.vendor.example\">using Trial version of ASP.net Awesome v. "+ v+"</a>');"); 
			sb.AppendLine("});</script>");
			return sb.ToString();
		}
	}
}
