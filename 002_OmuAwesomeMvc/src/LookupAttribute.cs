/*
 * Adds lookup options to the dropdown attribute: title, bool switches and width and height. Each
 * value is stored only when assigned, and AddMetadata copies only those assigned entries into
 * display metadata.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	public class LookupAttribute : AjaxDropdownAttribute
	{
		public LookupAttribute()
		{
		}
		public string Title
		{
			get { return getVal<string>("Title"); }
			set { wasSet.Add("Title", value); }
		}
		/// <summary>
		/// Reads false when unassigned. Assigning false still stores and publishes false, which
		/// lets consumers tell "set to false" apart from "not set".
		/// </summary>
		public bool CustomSearch
		{
			get { return getVal<bool>("CustomSearch"); }
			set { wasSet.Add("CustomSearch", value); }
		}
		public bool ClearButton
		{
			get { return getVal<bool>("ClearButton"); }
			set { wasSet.Add("ClearButton", value); }
		}
		public bool Fullscreen
		{
			get { return getVal<bool>("Fullscreen"); }
			set { wasSet.Add("Fullscreen", value); }
		}
		public bool HighlightChange
		{
			get { return getVal<bool>("HighlightChange"); }
			set { wasSet.Add("HighlightChange", value); }
		}
		public bool TableLayout
		{
			get { return getVal<bool>("TableLayout"); }
			set { wasSet.Add("TableLayout", value); }
		}
		/// <summary>
		/// Reads 0 when unassigned, and in that case no Width key is written.
		/// </summary>
		public int Width
		{
			get { return getVal<int>("Width"); }
			set { wasSet.Add("Width", value); }
		}
		public int Height
		{
			get { return getVal<int>("Height"); }
			set { wasSet.Add("Height", value); }
		}
		/// <summary>
		/// Same copy as the base class. A key already written by another attribute on the property
		/// makes Add throw.
		/// </summary>
		public override void AddMetadata(DisplayMetadataProviderContext context)
		{
			foreach (var item in wasSet)
				context.DisplayMetadata.AdditionalValues.Add(item.Key, item.Value);
		}
	}
}
