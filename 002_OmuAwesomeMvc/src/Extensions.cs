/*
 * Internal extension helpers for the HTML helpers. They copy a settings type's public static
 * values onto a helper or options instance by reflection, and apply the view's context prefix and
 * model metadata values to a helper's properties or fields. They also derive ids and controller
 * names from property paths, and build, merge and render attribute dictionaries. Form runs the
 * settings copiers in its constructor, so its fluent setters later override the copied defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Omu.AwesomeMvc
{
    internal static partial class Extensions
    {
        /// <summary>
        /// With use false the caller gets an empty string instead of Autil.UnobsValid output, so
        /// the result can be concatenated into markup either way.
        /// </summary>
        internal static string UnobsValid(this AweInfo a, bool use = true)
        {
            return use ? Autil.UnobsValid(a) : string.Empty;
        }

        /// <summary>
        /// Copies each public field of t onto the non-public instance field of o with the same
        /// name, ignoring case. Values are read with a null target, so static fields supply them.
        /// Missing target fields are skipped, and null values are skipped so o keeps its default.
        /// Returns o for chaining.
        /// </summary>
        internal static object ReadSettings(this object o, Type t)
        {
            var fields = t.GetFields();
            var mytype = o.GetType();

            foreach (var fieldInfo in fields)
            {
                var myFieldInfo = mytype.GetField(fieldInfo.Name,
                    BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (myFieldInfo == null) continue;
                var v = fieldInfo.GetValue(null);
                if (v != null) myFieldInfo.SetValue(o, v);
            }

            return o;
        }

        /// <summary>
        /// Same copy as ReadSettings, but the targets are public properties of o matched by exact,
        /// case-sensitive name.
        /// </summary>
        internal static object ReadSettingsTo(this object o, Type t)
        {
            var fields = t.GetFields();
            var mytype = o.GetType();

            foreach (var fieldInfo in fields)
            {
                var myProperty = mytype.GetProperty(fieldInfo.Name);
                if (myProperty == null) continue;
                var v = fieldInfo.GetValue(null);
                if (v != null) myProperty.SetValue(o, v, null);
            }

            return o;
        }

        /// <summary>
        /// Needs an HtmlHelper, otherwise nothing happens. A non-null context prefix goes into a
        /// Prefix property. Then each metadata additional value is routed by its lowercased key to
        /// a property. The sparameters and sparents keys hold serialized dictionaries that replace
        /// the property, while _aweparams and _aweparents merge into the collection the property
        /// already holds.
        /// </summary>
        internal static void ReadPropMetasAndSetContextPrefix(this IAweCfg o, AweInfo ai)
        {
            if (ai.Html == null) return;
            var htmlHelper = ai.Html;
            Type myType = null;
            var prefix = AweUtil.GetContextPrefix(htmlHelper);
            if (prefix != null)
            {
                myType = o.GetType();
                var prefixProp = myType.GetProperty("Prefix");
                if (prefixProp != null) prefixProp.SetValue(o, prefix.ToString(), null);
            }

            var metadata = htmlHelper.ViewData.ModelMetadata;
            if (metadata == null) return;
            if (myType == null) myType = o.GetType();
            foreach (var d in metadata.AdditionalValues)
            {
                // key picks the branch below while k is the property looked up; "_aweparams"
                // becomes k "parameters" but still takes the merging branch.
                var key = d.Key.ToString().ToLower();
                var k = key;
                if (k == "sparents" || k == "_aweparents") k = "parents";
                if (k == "sparameters" || k == "_aweparams") k = "parameters";
                // Uses default binding, so only a public property spelled exactly in lowercase
                // matches; other keys are ignored.
                var target = myType.GetProperty(k);
                if (target == null) continue;
                
                if (key== "sparameters")
                {
                    target.SetValue(o, Autil.DeserializeDict(d.Value.ToString()), null);
                    continue;
                }
               
                if (key == "_aweparams")
                {
                    var val = (IDictionary<string, object>)d.Value;
                    var cur = (IDictionary<string, object>) target.GetValue(o, null);
                    // New keys are added, and a key present in both is combined by
                    // Util.MergeParams; the current dictionary must already be non-null.
                    foreach (var v in val)
                    {
                        if (!cur.ContainsKey(v.Key)) cur.Add(v);
                        else cur[v.Key] = Util.MergeParams(cur[v.Key], v.Value);
                    }

                    continue;
                }
                  
                if (key == "sparents")
                {
                    // Each pair becomes (key, value, true); the string cast throws if a
                    // deserialized value is not a string.
                    var val = Autil.DeserializeDict(d.Value.ToString())
                        .Select(x => new Tuple<string, string, bool>(x.Key, (string) x.Value, true)).ToList();
                    target.SetValue(o, val, null);
                    continue;
                }
                  
                if (key == "_aweparents")
                {
                    var val = (IList<Tuple<string, string, bool, bool>>) d.Value;
                    // Each entry is appended to the existing parents list, passing Item2 before
                    // Item1.
                    foreach (var x in val)
                        Util.AddParentByStr(
                            htmlHelper, 
                            ( IList<Tuple<string, string, bool>>) target.GetValue(o, null),
                            x.Item2,
                            x.Item1,
                            x.Item3,
                            x.Item4);
                    continue;
                }
                target.SetValue(o, d.Value, null);
            }
        }

        /// <summary>
        /// Field-based twin of ReadPropMetasAndSetContextPrefix. It writes the prefix and metadata
        /// values to non-public instance fields matched ignoring case.
        /// </summary>
        internal static void ReadMetasAndSetContextPrefix(this object o, AweInfo ai)
        {
            if (ai.Html == null) return;
            var htmlHelper = ai.Html;
            Type myType = null;
            var prefix = AweUtil.GetContextPrefix(htmlHelper);
            if (prefix != null)
            {
                myType = o.GetType();
                var fieldInfo = myType.GetField("prefix", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (fieldInfo != null) fieldInfo.SetValue(o, prefix.ToString());
            }
            var metadata = htmlHelper.ViewData.ModelMetadata;
            if (metadata == null) return;
            if (myType == null) myType = o.GetType();
            foreach (var d in metadata.AdditionalValues)
            {
                var key = d.Key.ToString().ToLower();
                var k = key;
                if (k == "sparents" || k == "_aweparents") k = "parents";
                if (k == "sparameters" || k == "_aweparams") k = "parameters";
                var target = myType.GetField(k, BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance);
                if (target == null) continue;
                
                if (key== "sparameters")
                {
                    target.SetValue(o, Autil.DeserializeDict(d.Value.ToString()));
                    continue;
                }
               
                if (key == "_aweparams")
                {
                    var val = (IDictionary<string, object>)d.Value;
                    var cur = (IDictionary<string, object>) target.GetValue(o);
                    foreach (var v in val)
                    {
                        if (!cur.ContainsKey(v.Key)) cur.Add(v);
                        else cur[v.Key] = Util.MergeParams(cur[v.Key], v.Value);
                    }

                    continue;
                }
                  
                if (key == "sparents")
                {
                    var val = Autil.DeserializeDict(d.Value.ToString())
                        .Select(x => new Tuple<string, string, bool>(x.Key, (string) x.Value, true)).ToList();
                    target.SetValue(o, val);
                    continue;
                }
                  
                if (key == "_aweparents")
                {
                    var val = (IList<Tuple<string, string, bool, bool>>) d.Value;
                    foreach (var x in val)
                        Util.AddParentByStr(
                            htmlHelper, 
                            ( IList<Tuple<string, string, bool>>) target.GetValue(o),
                            x.Item2,
                            x.Item1,
                            x.Item3,
                            x.Item4);
                    continue;
                }
                target.SetValue(o, d.Value);
            }
        }

        /// <summary>
        /// Keeps a trailing indexer after the formatted id. For "Items[3]" with format "{0}Id", '['
        /// is at 5 and ']' at 7, so pid is "[3]", "Items" formats to "ItemsId", and the result is
        /// "ItemsId[3]".
        /// </summary>
        internal static string MakePropId(this string prop, string format)
        {
            if (!prop.EndsWith("]")) return string.Format(format, prop);

            var pid = prop.CopyFromTo(prop.LastIndexOf('['), prop.LastIndexOf(']'));
            return string.Format(format, prop.RemoveFromTo(prop.LastIndexOf('['), prop.LastIndexOf(']'))) + pid;
        }

        /// <summary>
        /// Both bounds are inclusive because to is bumped by one before the length is computed:
        /// ("abcd", 1, 2) returns "bc".
        /// </summary>
        internal static string CopyFromTo(this string s, int from, int to)
        {
            return s.Substring(from, (to += 1) - from);
        }


        /// <summary>
        /// Inclusive removal: ("abcd", 1, 2) returns "ad".
        /// </summary>
        internal static string RemoveFromTo(this string s, int from, int to)
        {
            return s.Remove(from, (to += 1) - from);
        }

        /// <summary>
        /// An explicit controller wins. Since ?? binds looser than +, the postfix is appended only
        /// to the derived name.
        /// </summary>
        internal static string DefaultController(this string controller, string prop, string postfix)
        {
            return controller ?? prop.GetController() + postfix;
        }

        /// <summary>
        /// "Order.Customer[2]" becomes "Customer[2]" after the dot step and "Customer" after the
        /// bracket step.
        /// </summary>
        internal static string GetController(this string s)
        {
            if (s.Contains(".")) s = s.CopyFromTo(s.LastIndexOf('.') + 1, s.Length - 1);
            return !s.Contains("[") ? s : s.CopyFromTo(0, s.LastIndexOf('[') - 1);
        }


        /// <summary>
        /// "NameId" with "Id" returns "Name"; a null or non-matching suffix returns o unchanged.
        /// </summary>
        internal static string RemoveSuffix(this string o, string suffix)
        {
            if (suffix == null) return o;
            return o.EndsWith(suffix) ? o.Remove(o.Length - suffix.Length, suffix.Length) : o;
        }


        /// <summary>
        /// Adds into result in place and returns it. A key already present throws instead of
        /// overwriting, null values become empty strings, and a null d2 is a no-op.
        /// </summary>
        internal static IDictionary<string, string> Merge(this IDictionary<string, string> result,
            IDictionary<string, object> d2)
        {
            if (d2 == null) return result;
            foreach (var kv in d2)
            {
                if (result.ContainsKey(kv.Key)) throw new Exception("the html attributes already contains " + kv.Key);
                result.Add(kv.Key, kv.Value.ToNStr());
            }

            return result;
        }

        internal static IDictionary<string, string> Merge(this IDictionary<string, string> result,
            IDictionary<string, string> fromDict)
        {
            if (fromDict == null) return result;
            foreach (var kv in fromDict)
            {
                if (result.ContainsKey(kv.Key)) throw new Exception("the html attributes already contains " + kv.Key);
                result.Add(kv.Key, kv.Value.ToNStr());
            }

            return result;
        }

        internal static IDictionary<string, string> GetHtmlAttributesDictionary(this object source,
            IDictionary<string, object> dictionary=null)
        {
            // Keys from source and dictionary must not overlap, since Merge throws on duplicates.
            return AweHelperUtil.GetAttrDictFromObj(source).Merge(dictionary);
        }

        /// <summary>
        /// Emits entries in enumeration order, each followed by a space, with values passed through
        /// Autil.Encode. A null value emits the bare key, so {class: "a", disabled: null} yields
        /// class="a" disabled with a trailing space. A null dictionary returns null.
        /// </summary>
        internal static string DictToHtmlAttr(this IDictionary<string, string> dict)
        {
            if (dict == null) return null;
            var res = "";
            foreach (var kv in dict)
            {
                var txt = kv.Key;
                if (kv.Value != null) txt += "=\"" + Autil.Encode(kv.Value) + "\"";
                txt += " ";
                res += txt;
            }
            return res;
        }

        internal static IDictionary<string, string> AddClass(this IDictionary<string, string> dict, string value)
        {
            return AweHelperUtil.AddClass(dict, value);
        }

        internal static IDictionary<string, string> AddOrMergeVal(this IDictionary<string, string> dict, string key,
            string value)
        {
            return AweHelperUtil.AddOrMergeVal(dict, key, value);
        }

        /// <summary>
        /// Never replaces an existing value and ignores empty input. Returns what the key now
        /// holds, or an empty string if it is still absent.
        /// </summary>
        internal static string AddIfLacks(this IDictionary<string, string> d, string key, string value)
        {
            if (!string.IsNullOrEmpty(value) && !d.ContainsKey(key)) d.Add(key, value);
            return (d.ContainsKey(key)) ? d[key] : string.Empty;
        }

        internal static IDictionary<string, string> Phill(this IDictionary<string, string> d, string key, int? value)
        {
            return d.Phill(key, Util.ToAbInt(value));
        }

        /// <summary>
        /// Existing entries and null values leave d unchanged; returns d for chaining.
        /// </summary>
        internal static IDictionary<string, string> Phill(this IDictionary<string, string> d, string key, string value)
        {
            if (value == null) return d;
            if (!d.ContainsKey(key))
            {
                d.Add(key, value);
            }
            return d;
        }


        internal static string ToNStr(this object o)
        {
            return !(o == null) ? o.ToString() : string.Empty;
        }
    }
}
