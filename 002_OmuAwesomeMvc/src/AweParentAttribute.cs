/*
 * Attribute that records one parent link for a property. It appends a tuple of alias, parent id,
 * load-on-change flag and context flag to a list shared under _aweparents in display metadata, so
 * several parents can build up on one property.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
	public sealed class AweParentAttribute : AweMetaBaseAttribute
	{
		/// <summary>
		/// Defaults give alias parent with both flags true unless the properties are set.
		/// </summary>
		private string alias = "parent";
		private bool context = true;
		private bool loadOnChange = true;
		public AweParentAttribute()
		{
		}
		public AweParentAttribute(string parentId, string alias)
		{
			this.alias = alias;
			ParentId = parentId;
		}
		public string ParentId { get; set; }
		public string Alias { get { return alias; } set { alias = value; } }
		public bool Context { get { return context; } set { context = value; } }
		public bool LoadOnChange { get { return loadOnChange; } set { loadOnChange = value; } }
		public override void AddMetadata(DisplayMetadataProviderContext context)
		{
			IDictionary<object, object> d = context.DisplayMetadata.AdditionalValues;
			// The tuple order is alias, ParentId, loadOnChange, context. this.context is needed
			// because the method parameter named context hides the field.
			Action<IList<Tuple<string, string, bool, bool>>> action = p => p.Add(new Tuple<string, string, bool, bool>(alias, ParentId, loadOnChange, this.context));
			// The first attribute to run creates the list; later ones append to the same list.
			if (!d.ContainsKey("_aweparents"))
			{
				IList<Tuple<string, string, bool, bool>> list = new List<Tuple<string, string, bool, bool>>();
				action(list);
				d.Add("_aweparents", list);
			}
			else
			{
				IList<Tuple<string, string, bool, bool>> list = (IList<Tuple<string, string, bool, bool>>)d["_aweparents"];
				action(list);
			}
		}
	}
}
