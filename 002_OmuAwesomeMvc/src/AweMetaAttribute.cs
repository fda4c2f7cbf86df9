/*
 * Attribute that writes one fixed key and value pair into the property's display metadata.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	public class AweMetaAttribute : AweMetaBaseAttribute
	{
		private readonly string key;
		private readonly object value;

		public AweMetaAttribute(string key, object value)
		{
			this.key = key;
			this.value = value;
		}

		public override void AddMetadata(DisplayMetadataProviderContext context)
		{
			// Throws when another attribute on the property has already added this key.
			context.DisplayMetadata.AdditionalValues.Add(key, value);
		}
	}
}
