/*
 * Helpers that turn an AweInfo into a URL, a full field name or an element id. Each one falls back
 * to plain string work when no Html helper is attached.
 */
using Microsoft.AspNetCore.Html;

namespace Omu.AwesomeMvc
{
	internal static class AinfUtil
	{
		internal static object CsvStrToArr(this AweInfo ai, string val)
		{
			return null;
		}
		internal static string Action(AweInfo ai, string action, string controller, string area = null)
		{
			if (ai.Html != null)
				return Autil.Action(Autil.GetUrlHelper(ai), action, controller, area);
			// With no Html helper the path is built by hand. Area Admin, controller Home and
			// action Index give /Admin/Home/Index, and a null area gives /Home/Index.
			string url = "/";
			if (area != null)
				url += area + "/";
			url += controller + "/" + action;
			return url;
		}
		internal static string GetFullName(this AweInfo o)
		{
			// The template prefix is added only when an Html helper exists; otherwise the bare
			// property name is returned.
			if (o.Html != null)
				return o.Html.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(o.Prop);
			return o.Prop;
		}
		internal static string GetId(this AweInfo o, string name, string prefix)
		{
			return Util.MakeId(name, prefix);
		}
	}
}
