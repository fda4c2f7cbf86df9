/*
 * Adds PropId, MinLength and Delay to the dropdown attribute's metadata. Each one is published
 * only when it is assigned.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	public class AutocompleteAttribute : AjaxDropdownAttribute
	{
		public AutocompleteAttribute()
		{
		}

		public string PropId
		{
			get { return getVal<string>("PropId"); }
			set { wasSet.Add("PropId", value); }
		}
		public int MinLength
		{
			// Reads 0 when unassigned, but then nothing is published for it.
			get { return getVal<int>("MinLength"); }
			set { wasSet.Add("MinLength", value); }
		}
		public int Delay
		{
			get { return getVal<int>("Delay"); }
			set { wasSet.Add("Delay", value); }
		}
	}
}
