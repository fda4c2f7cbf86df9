/*
 * Common base for the metadata attributes, each of which writes its values into
 * DisplayMetadata.AdditionalValues.
 */
using System;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public abstract class AweMetaBaseAttribute : Attribute
	{
		public abstract void AddMetadata(DisplayMetadataProviderContext context);
	}
}
