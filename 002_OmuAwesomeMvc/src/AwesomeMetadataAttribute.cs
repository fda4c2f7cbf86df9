/*
 * Walks the attribute's own properties through TypeDescriptor when OnMetadataCreated is called.
 * For each one it applies a set of skip rules that screen out empty or inherited values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Omu.AwesomeMvc
{
	public class AwesomeMetadataAttribute : Attribute
	{
		protected readonly IList<string> wasSet = new List<string>();
		public void OnMetadataCreated(ModelMetadata metadata)
		{
			Do(this, metadata);
		}
		private void Do(object o, ModelMetadata m)
		{

			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(o);
			for (var index = 0; index < properties.Count; index++)
			{
				PropertyDescriptor prop = properties[index];
				// Skipped, in order: null values, int properties equal to 0, bool properties whose
				// names are not in wasSet, and TypeId, which comes from Attribute.
				if (prop.GetValue(o) == null)
					continue;
				if (prop.PropertyType == typeof(int) && (int)prop.GetValue(o) == 0)
					continue;
				if (prop.PropertyType == typeof(bool) && !wasSet.Contains(prop.Name))
					continue;
				if (prop.Name == "TypeId")
					continue;
			}
		}
	}
}
