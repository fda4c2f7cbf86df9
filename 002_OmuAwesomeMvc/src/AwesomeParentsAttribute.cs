/*
 * Attribute that stores its constructor string unchanged under sparents in display metadata.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	public class AwesomeParentsAttribute : AweMetaBaseAttribute
	{
		private readonly string parents;
		public AwesomeParentsAttribute(string data)
		{
			parents = data;
		}
		public override void AddMetadata(DisplayMetadataProviderContext context)
		{
			// Add throws if the key is already present on this property.
			context.DisplayMetadata.AdditionalValues.Add("sparents", parents);
		}
	}
}
