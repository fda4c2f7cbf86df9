/*
 * Attribute that stores its constructor string unchanged under sparameters in display metadata.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	public class AwesomeParametersAttribute : AweMetaBaseAttribute
	{
		private readonly string parameters;
		public AwesomeParametersAttribute(string data)
		{
			parameters = data;
		}
		public override void AddMetadata(DisplayMetadataProviderContext context)
		{
			// Add throws if the key is already present on this property.
			context.DisplayMetadata.AdditionalValues.Add("sparameters", parameters);
		}
	}
}
