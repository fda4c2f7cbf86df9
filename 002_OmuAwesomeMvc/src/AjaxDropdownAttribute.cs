/*
 * Base attribute for the ajax editors. It records only the properties that were really assigned
 * and copies them into the property's display metadata.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	public class AjaxDropdownAttribute : AweMetaBaseAttribute
	{
		/// <summary>
		/// Only assigned properties are stored, so an unassigned property is never published, not
		/// even as null or false.
		/// </summary>
		protected readonly IDictionary<string, object> wasSet = new Dictionary<string, object>();

		protected T getVal<T>(string key)
		{
			if (!wasSet.ContainsKey(key))
				return default(T);
			return (T)wasSet[key];
		}
		public string Controller
		{
			get { return getVal<string>("Controller"); }
			// Dictionary.Add throws if the same key is assigned twice on one attribute instance.
			set { wasSet.Add("Controller", value); }
		}
		public string Prefix
		{
			get { return getVal<string>("Prefix"); }
			set { wasSet.Add("Prefix", value); }
		}
		public override void AddMetadata(DisplayMetadataProviderContext context)
		{
			// AdditionalValues.Add throws when another attribute on the same property has already
			// written one of these keys.
			foreach (var item in wasSet)
				context.DisplayMetadata.AdditionalValues.Add(item.Key, item.Value);
		}
	}
}
