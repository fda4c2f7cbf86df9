/*
 * Metadata attributes for model properties. Each implements IMetadataAware and writes its settings
 * into AdditionalValues when MVC creates metadata. Parameters and parents given as strings are
 * kept raw and published by the base class under Sparameters and Sparents. AweMeta adds one named
 * value, AweParent collects tuples under "_aweparents", AweParam merges name/value pairs under
 * "_aweparams", and AweUrl stores an action URL.
 */
namespace Omu.AwesomeWebForms
{
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;


    public class AwesomeParametersAttribute : AwesomeMetadataAttribute
    {
        public AwesomeParametersAttribute(string data)
        {
            // Kept as given; the base class publishes it under the key "Sparameters".
            this.Sparameters = data;
        }

        public string Sparameters { get; private set; }
    }

    public class AwesomeParentsAttribute : AwesomeMetadataAttribute
    {
        public AwesomeParentsAttribute(string data)
        {
            this.Sparents = data;
        }

        public string Sparents { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AweMetaAttribute : Attribute, IMetadataAware
    {
        private readonly string name;
        private readonly object value;

        public AweMetaAttribute(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Returning the instance gives each attribute its own TypeId, so several instances of this
        /// AllowMultiple attribute can coexist on one property.
        /// </summary>
        public override object TypeId
        {
            get { return this; }
        }

        public void OnMetadataCreated(ModelMetadata metadata)
        {
            // Two AweMeta attributes with the same name on one property make this Add throw.
            metadata.AdditionalValues.Add(this.name, this.value);
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AweParentAttribute : Attribute, IMetadataAware
    {
        public override object TypeId
        {
            get { return this; }
        }

        public AweParentAttribute()
        {
        }

        /// <summary>
        /// The parameterless constructor keeps the alias "parent"; this one sets both alias and
        /// parent id.
        /// </summary>
        public AweParentAttribute(string parentId, string alias)
        {
            this.alias = alias;
            ParentId = parentId;
        }

        public string ParentId { get; set; }

        private string alias = "parent";

        public string Alias
        {
            get
            {
                return this.alias;
            }

            set
            {
                this.alias = value;
            }
        }

        /// <summary>
        /// Context and LoadOnChange both default to true, as do the matching arguments of the
        /// Parent helper methods.
        /// </summary>
        private bool context = true;

        public bool Context
        {
            get
            {
                return this.context;
            }

            set
            {
                this.context = value;
            }
        }

        private bool loadOnChange = true;

        public bool LoadOnChange
        {
            get
            {
                return this.loadOnChange;
            }

            set
            {
                this.loadOnChange = value;
            }
        }

        public void OnMetadataCreated(ModelMetadata metadata)
        {
            // The first AweParent on a property creates the list and later ones append to it, so
            // the list follows the order in which metadata handles the attributes.
            if (!metadata.AdditionalValues.ContainsKey("_aweparents"))
            {
                var parents = new List<Tuple<string, string, bool, bool>>();
                // Tuple order is alias, parent id, load-on-change, context.
                parents.Add(new Tuple<string, string, bool, bool>(this.Alias, this.ParentId, this.LoadOnChange, this.Context));
                metadata.AdditionalValues.Add("_aweparents", parents);
            }
            else
            {
                var parents = (IList<Tuple<string, string, bool, bool>>)metadata.AdditionalValues["_aweparents"];
                parents.Add(new Tuple<string, string, bool, bool>(this.Alias, this.ParentId, this.LoadOnChange, this.Context));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AweParamAttribute : Attribute, IMetadataAware
    {
        public override object TypeId
        {
            get { return this; }
        }

        public string Name { get; set; }

        public object Val { get; set; }

        public AweParamAttribute()
        {
        }

        public AweParamAttribute(string name, object val)
        {
            this.Val = val;
            this.Name = name;
        }

        public void OnMetadataCreated(ModelMetadata metadata)
        {
            Action<IDictionary<string, object>> add = p =>
                {
                    // For a repeated name, a non-null existing value is merged with this one by
                    // Util.MergeParams; if the existing value is null it stays, and this value is
                    // not added.
                    if (p.ContainsKey(this.Name))
                    {
                        var val = p[this.Name];
                        if (val != null)
                        {
                            p[this.Name] = Util.MergeParams(val, this.Val);
                        }
                    }
                    else
                    {
                        p.Add(this.Name, this.Val);
                    }
                };

            if (!metadata.AdditionalValues.ContainsKey("_aweparams"))
            {
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                add(parameters);
                metadata.AdditionalValues.Add("_aweparams", parameters);
            }
            else
            {
                var parameters = (IDictionary<string, object>)metadata.AdditionalValues["_aweparams"];
                add(parameters);
            }
        }
    }

    public class AweUrlAttribute : Attribute, IMetadataAware
    {
        public string Action { get; set; }

        public string Controller { get; set; }

        public string Area { get; set; }

        public string Prop { get; set; }

        public void OnMetadataCreated(ModelMetadata metadata)
        {
            // Needs a current HTTP request; the URL is stored under Prop, or under "url" when Prop
            // is null, and a second AweUrl with the same key makes Add throw.
            metadata.AdditionalValues.Add(this.Prop ?? "url", new UrlHelper(System.Web.HttpContext.Current.Request.RequestContext).Action(this.Action, this.Controller, new { this.Area }));
        }
    }
}
