/*
 * Attribute that publishes the controller, action and area for a property's URL. Each value is
 * published only when it is not null.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	public class AweUrlAttribute : AweMetaBaseAttribute
	{
		public AweUrlAttribute()
		{
		}
		public AweUrlAttribute(string action, string controller)
		{
			Action = action;
			Controller = controller;
		}

		public AweUrlAttribute(string action, string controller, string area)
		{
			Action = action;
			Controller = controller;
			Area = area;
		}
		public string Action { get; set; }

		public string Controller { get; set; }

		public string Area { get; set; }

		public override void AddMetadata(DisplayMetadataProviderContext context)
		{
			// Skipping nulls means a missing Area adds no area key at all instead of a null entry.
			if (Controller != null)
				context.DisplayMetadata.AdditionalValues.Add("controller", Controller);
			if (Action != null)
				context.DisplayMetadata.AdditionalValues.Add("action", Action);
			if (Area != null)
				context.DisplayMetadata.AdditionalValues.Add("area", Area);
		}
	}
}
