/*
 * Rewrites a .NET-style date format string by token replacement: dddd becomes DD and ddd becomes
 * D. Only one month form is rewritten, chosen by length. A four-letter year becomes yy, otherwise
 * yy becomes y. Example: "dd/MM/yyyy" becomes "dd/mm/yy".
 */
namespace Omu.AwesomeMvc
{
	internal static class JQueryDate
	{
		internal static string ConvertDateFormat(string format)
		{
			string jqdateFormat = format;
			jqdateFormat = jqdateFormat.Replace("dddd", "DD");
			jqdateFormat = jqdateFormat.Replace("ddd", "D");
			if (jqdateFormat.Contains("MMMM")) jqdateFormat = jqdateFormat.Replace("MMMM", "MM");
			else if (jqdateFormat.Contains("MMM")) jqdateFormat = jqdateFormat.Replace("MMM", "M");
			else if (jqdateFormat.Contains("MM")) jqdateFormat = jqdateFormat.Replace("MM", "mm");
			else jqdateFormat = jqdateFormat.Replace("M", "m");
			if (jqdateFormat.Contains("yyyy")) jqdateFormat = jqdateFormat.Replace("yyyy", "yy");
			else jqdateFormat = jqdateFormat.Replace("yy", "y");
			return jqdateFormat;
		}
	}
}
