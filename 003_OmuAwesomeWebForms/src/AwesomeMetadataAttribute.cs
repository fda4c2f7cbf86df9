/*
 * Base attribute that, when MVC builds metadata, copies the set property values of the concrete
 * attribute into AdditionalValues, keyed by property name.
 */
namespace Omu.AwesomeWebForms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Web.Mvc;

    public class AwesomeMetadataAttribute : Attribute, IMetadataAware
    {
        protected readonly IList<string> wasSet = new List<string>();

        public void OnMetadataCreated(ModelMetadata metadata)
        {
            this.Do(this, metadata);
        }

        private void Do(object o, ModelMetadata m)
        {
            var properties = TypeDescriptor.GetProperties(o);
            for (var i = 0; i < properties.Count; i++)
            {
                var propertyDescriptor = properties[i];

                // Null values are treated as unset and skipped, as are int zeros below, so 0
                // cannot be passed this way.
                if (propertyDescriptor.GetValue(o) == null)
                {
                    continue;
                }

                if (propertyDescriptor.PropertyType == typeof(int) && (int)propertyDescriptor.GetValue(o) == 0)
                {
                    continue;
                }

                // A bool is copied only if its name is in wasSet, since a false value alone cannot
                // be told apart from unset.
                if (propertyDescriptor.PropertyType == typeof(bool) && !this.wasSet.Contains(propertyDescriptor.Name))
                {
                    continue;
                }

                // TypeId comes from Attribute itself and is not a setting.
                if (propertyDescriptor.Name == "TypeId")
                {
                    continue;
                }

                // Add throws if the key is already present, for example from another attribute on
                // the same property.
                m.AdditionalValues.Add(propertyDescriptor.Name, propertyDescriptor.GetValue(o));
            }
        }
    }
}
