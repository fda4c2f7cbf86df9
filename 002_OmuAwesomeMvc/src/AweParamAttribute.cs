/*
 * Repeatable attribute that collects named parameter values for a property. All instances on the
 * property share one dictionary stored under _aweparams in display metadata. The first instance
 * creates that dictionary, and later instances add to it or merge into it.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public sealed class AweParamAttribute : AweMetaBaseAttribute
	{
		public AweParamAttribute()
		{
		}

		public AweParamAttribute(string name, object val)
		{
			Val = val;
			Name = name;
		}
		public string Name { get; set; }

		public object Val { get; set; }

		public override void AddMetadata(DisplayMetadataProviderContext context)
		{
			IDictionary<object, object> d = context.DisplayMetadata.AdditionalValues;
			Action<IDictionary<string, object>> action = p =>
			{
				// A name seen before is combined with Util.MergeParams instead of being added
				// again, so a repeated name does not throw.
				if (p.ContainsKey(Name))
				{
					object v = p[Name];
					// If the stored value is null it stays null, and this Val is dropped.
					if (v != null)
						p[Name] = Util.MergeParams(v, Val);
				}
				else p.Add(Name, Val);
			};
			// The first attribute to run creates the shared dictionary; every later one reuses it
			// through the cast.
			if (!d.ContainsKey("_aweparams"))
			{
				IDictionary<string, object> dict = new Dictionary<string, object>();
				action(dict);
				d.Add("_aweparams", dict);
			}
			else
			{
				IDictionary<string, object> dict = (IDictionary<string, object>)d["_aweparams"];
				action(dict);
			}
		}
	}
}
