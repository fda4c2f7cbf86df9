/*
 * Public facade over internal Util helpers, plus builders for HTML attribute dictionaries.
 * GetAttrDictFromObj turns an object's properties into name/value strings. AddOrMergeVal and
 * AddClass append space-separated values such as CSS classes.
 */
namespace Omu.AwesomeWebForms
{
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;

    public static class AweHelperUtil
    {
        public static string HiddenAttrOrClassHid()
        {
            return Util.HiddenAttrOrClassHid();
        }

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
                foreach (System.Reflection.PropertyInfo descriptor in source.GetType().GetProperties())
                {
                    object val = descriptor.GetValue(source, null);
                    if (val == null)
                    {
                        continue;
                    }

                    // Underscores become hyphens, so data_id maps to data-id; null-valued
                    // properties are skipped, and each value is converted with ToNStr.
                    dict.Add(descriptor.Name.Replace("_", "-"), val.ToNStr());
                }
            }

            return dict;
        }


        public static IDictionary<string, string> AddOrMergeVal(IDictionary<string, string> dict, string key, string value)
        {
            // A blank value returns the dictionary unchanged, even when it is null.
            if (string.IsNullOrWhiteSpace(value))
            {
                return dict;
            }

            if (dict == null)
            {
                dict = new Dictionary<string, string>();
            }

            if (dict.ContainsKey(key))
            {
                // An existing value is extended with a space: class "a" plus "b" gives "a b".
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
                // The return value of AddOrMergeVal is not used here, so only a dictionary that
                // was passed in is changed, and a null dict is returned as null.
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
