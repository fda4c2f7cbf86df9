/*
 * Helpers shared by the rendering code: reading the context prefix stored in the request's Items,
 * giving grid columns ids, reading nested property values by a dotted path, and paging a query.
 * Every method is static and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Omu.AwesomeMvc
{
    public static class AweUtil {
        /// <summary>
        /// A null html, or no item under Settings.ContextKey, gives an empty string rather than
        /// null.
        /// </summary>
        public static string GetContextPrefix(IHtmlHelper html) {
            return html?.ViewContext.HttpContext.Items[Settings.ContextKey]?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Only columns whose Id is null get one, and explicit ids are put into usedIds first so
        /// generated ids avoid them. Bind "Qty" gives "b_Qty"; a second such column gets "b_Qty0"
        /// and a third "b_Qty1" from seqCounter. A ClientFormat or ClientFormatFunc of 20 or more
        /// characters is not used, and a column with nothing usable gets "a_0", "a_1" and so on.
        /// </summary>
        public static void SetColumnsIds(IEnumerable<Column> columns) {
            int autoIndex = 0;
            var columnList = columns.ToList();
            var usedIds = columnList.Where(o => o.Id != null).Select(o => o.Id).ToList();
            var seqCounter = new Dictionary<string, int>();
            foreach (var column in columnList) {
                if (column.Id == null) {
                    string id = null;
                    if (column.Bind != null) {
                        id = "b_" + column.Bind;
                    } else if (column.ClientFormat != null && column.ClientFormat.Length < 20) {
                        id = "f_" + column.ClientFormat;
                    } else if (column.ClientFormatFunc != null && column.ClientFormatFunc.Length < 20) {
                        id = "ff_" + column.ClientFormatFunc;
                    }
                    if (id != null) {
                        if (!usedIds.Contains(id)) {
                            usedIds.Add(id);
                        } else {
                            if (!seqCounter.ContainsKey(id)) {
                                seqCounter.Add(id, 0);
                            }
                            id += seqCounter[id]++;
                        }
                    } else {
                        id = "a_" + autoIndex++;
                    }
                    column.Id = id;
                }
            }
        }

        public static string ConvertTojQueryDateFormat(string format) {
            return JQueryDate.ConvertDateFormat(format);
        }

        /// <summary>
        /// Commas separate values and dots walk nested properties, so "Name,Owner.City" yields the
        /// Name value and then Owner's City.
        /// </summary>
        public static IEnumerable<object> GetColumnValue(string name, object o) {
            return name.Split(',').Select(c => GetColumnValue(c.Split('.').ToList(), o));
        }

        /// <summary>
        /// The property lookup is case-sensitive, and a missing name throws InvalidDataException. A
        /// null value partway down the path returns null instead of recursing. The trail list is
        /// consumed as it goes, but each comma part gets its own list from ToList.
        /// </summary>
        private static object GetColumnValue(IList<string> trail, object o) {
            var property = TypeDescriptor.GetProperties(o.GetType()).Find(trail[0], false);
            if (property == null) {
                throw new InvalidDataException("there is no Property named:" + trail[0] + " in type " + o.GetType().Name);
            }
            var value = property.GetValue(o);
            if (trail.Count == 1) {
                return value;
            }
            if (value == null) {
                return null;
            }
            trail.RemoveAt(0);
            return GetColumnValue(trail, value);
        }

        public static int GetPageCount<T>(IQueryable<T> items, int pageSize) {
            // Rounds up, so 21 items with pageSize 10 give 3 pages.
            return (int)Math.Ceiling(items.Count() / (float)pageSize);
        }

        /// <summary>
        /// Pages are 1-based: page 2 with pageSize 10 skips 10 items and takes the next 10.
        /// </summary>
        public static IQueryable<T> GetPage<T>(IQueryable<T> items, int page, int pageSize) {
            return items.Skip((page - 1) * pageSize).Take(pageSize);
        }
    }
}
