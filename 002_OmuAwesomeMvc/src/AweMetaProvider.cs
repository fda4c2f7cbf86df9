/*
 * An MVC display metadata provider that adds custom entries to each property's AdditionalValues.
 * For records callbacks keyed by container type and property name in a static dictionary shared by
 * every instance. CreateDisplayMetadata, run by MVC while it builds metadata, first lets each
 * AweMetaBaseAttribute on the property add its entries and then invokes the callback registered
 * for that property.
 */
using System.Collections.Generic;
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Omu.AwesomeMvc
{
    public class AweMetaProvider : IDisplayMetadataProvider,IMetadataDetailsProvider
    {
        private static readonly IDictionary<Type, IDictionary<string, Action<IDictionary<object, object>>>> vals = 
            new Dictionary<Type, IDictionary<string, Action<IDictionary<object, object>>>>();

        public AweMetaProvider For<TSource>(Expression<Func<TSource, object>> field,
            Action<IDictionary<object, object>> action)
        {
            // The body is a UnaryExpression when a value-type property is boxed to object, as in m
            // => m.Age with an int Age, so the member is taken from its operand.
            var mem = (field.Body as MemberExpression ??
                       ((UnaryExpression)field.Body).Operand as MemberExpression);
            string propName = mem.Member.Name;
            if (!vals.ContainsKey(typeof(TSource)))
            {
                vals.Add(typeof(TSource), new Dictionary<string, Action<IDictionary<object, object>>>());
            }
            // Dictionary.Add throws when the same property of a type is registered twice.
            vals[typeof(TSource)].Add(propName, action);
            return this;
        }

        public void CreateDisplayMetadata(DisplayMetadataProviderContext context)
        {
            // Skips entries with no name and entries with no container type, so only properties of
            // a type get custom values.
            if (context.Key.Name != null)
            {
                if (context.Key.ContainerType != null)
                {
                    foreach (var attr in context.PropertyAttributes)
                    {
                        (attr as AweMetaBaseAttribute)?.AddMetadata(context);
                    }                  

                    if (vals.ContainsKey(context.Key.ContainerType))
                    {
                        var dic = vals[context.Key.ContainerType];
                        if (dic.ContainsKey(context.Key.Name))
                        {
                            // The callback receives the metadata's AdditionalValues dictionary and
                            // writes its entries into it directly.
                            dic[context.Key.Name]
                                .Invoke((IDictionary<object, object>) context.DisplayMetadata.AdditionalValues);
                        }
                    }
                }
            }
        }
    }
}
