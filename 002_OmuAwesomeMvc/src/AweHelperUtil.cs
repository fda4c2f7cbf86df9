/*
 * Public static helpers for building HTML attribute dictionaries. Several simply forward to
 * same-named extension methods, and the rest convert objects to attributes or merge values into
 * existing keys.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.Primitives;

namespace Omu.AwesomeMvc
{
    public static class AweHelperUtil
    {
        public static string AddIfLacks(IDictionary<string, string> d, string key, string value)
        {
            return d.AddIfLacks(key, value);
        }

        public static string DictToHtmlAttr(IDictionary<string, string> dict)
        {
            return dict.DictToHtmlAttr();
        }
        public static IDictionary<string, string> GetAttrDictFromObj(object source)
        {
            var dict = new Dictionary<string, string>();
            if (source != null)
            {
                // Reads every public instance property of the object; for an anonymous object
                // these are its declared members.
                var propertyInfos = source.GetType().GetProperties();
                foreach (var p in propertyInfos)
                {
                    var val = p.GetValue(source, null);
                    if (val != null)
                    {
                        // Underscores become hyphens and null properties are skipped, so new {
                        // data_id = 5, title = (string)null } yields only "data-id" = "5".
                        dict.Add(p.Name.Replace("_", "-"), val.ToNStr());
                    }
                }
            }
            return dict;
        }

        public static IDictionary<string, string> AddOrMergeVal(IDictionary<string, string> dict, string key, string value)
        {
            // A blank value returns the argument untouched, even when it is null, so callers can
            // get null back.
            if (String.IsNullOrWhiteSpace(value))
            {
                return dict;
            }
            if (dict == null)
            {
                dict = new Dictionary<string, string>();
            }
            if (dict.ContainsKey(key))
            {

                // The new value is appended after a space: "btn" merged with "big" becomes "btn
                // big".
                dict[key] = dict[key] + " " + value;
            }
            else
            {
                dict.Add(key, value);
            }
            return dict;
        }

        public static IDictionary<string, string> AddClass(IDictionary<string, string> dict, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                // Goes through the AddOrMergeVal extension, so an existing class value is kept and
                // extended rather than replaced.
                dict.AddOrMergeVal("class", value);
            }
            return dict;
        }

        public static int ToBool(bool o)
        {
            return Util.ToBool(o);
        }
    }
}
