/*
 * Server-side helpers for lists and grids. BuildList counts a query, pages it if asked, and
 * returns the result as an AjaxListResult. GetPage and GetPageCount do 1-based paging arithmetic.
 * SetColumnsIds gives columns readable ids. GetColumnValue reads comma-separated, dotted property
 * paths from an object through TypeDescriptor.
 */
namespace Omu.AwesomeWebForms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Web.Mvc;

    public static class AweUtil
    {
        public static AjaxListResult BuildList<T>(
            IQueryable<T> query,
            int? page = null,
            int pageSize = 10,
            Func<T, KeyContent> keyContentFunc = null,
            Func<T[], string> setContentFunc = null)
            where T : class
        {
            // The query is run twice, once to count and once to fetch the items.
            var total = query.Count();
            var items = page.HasValue ? GetPage(query, page.Value, pageSize).ToArray() : query.ToArray();
            var content = new AjaxListResult();

            if (page.HasValue)
            {
                // More is true while rows remain past this page: total 25, page 2, size 10 gives
                // 25 > 20, true; page 3 gives 25 > 30, false.
                content.More = total > (page.Value * pageSize);
            }

            if (setContentFunc != null)
            {
                content.Content = setContentFunc(items);
            }
            else
            {
                // Without setContentFunc, keyContentFunc maps each item; this Select is lazy, so
                // it runs only when Items is enumerated.
                content.Items = items.Select(keyContentFunc);
            }

            return content;
        }

        public static KeyContent[] ToKeyContent<T>(IEnumerable<T> arr)
        {
            return arr.Select(o => new KeyContent(o, o.ToString())).ToArray();
        }

        public static string GetContextPrefix(HtmlHelper html)
        {
            if (html == null)
            {
                return string.Empty;
            }

            // Reads the prefix stored in the request's Items under Settings.ContextKey; an empty
            // string when nothing is stored.
            var contextPrefixVal = html.ViewContext.HttpContext.Items[Settings.ContextKey];
            return (contextPrefixVal ?? string.Empty).ToString();
        }

        public static void SetColumnsIds(IEnumerable<Column> columns)
        {
            var autoIndex = 0;

            var columnList = columns.ToList();
            // Explicit ids are gathered first so that generated ids can be checked against them.
            var ids = columnList.Where(o => o.Id != null).Select(o => o.Id).ToList();
            var seqCounter = new Dictionary<string, int>();
            foreach (var col in columnList)
            {
                if (col.Id != null)
                {
                    continue;
                }

                string id = null;

                // Bind is preferred, then ClientFormat, then ClientFormatFunc; a format string of
                // 20 or more characters is not used as an id.
                if (col.Bind != null)
                {
                    id = "b_" + col.Bind;
                }
                else if (col.ClientFormat != null && col.ClientFormat.Length < 20)
                {
                    id = "f_" + col.ClientFormat;
                }
                else if (col.ClientFormatFunc != null && col.ClientFormatFunc.Length < 20)
                {
                    id = "ff_" + col.ClientFormatFunc;
                }

                if (id != null)
                {
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                    else
                    {
                        if (!seqCounter.ContainsKey(id))
                        {
                            seqCounter.Add(id, 0);
                        }

                        // Repeats get a per-id counter suffix: three columns bound to Name give
                        // "b_Name", "b_Name0", then "b_Name1". Suffixed ids are not added to ids.
                        id += seqCounter[id]++;
                    }
                }
                else
                {
                    // Columns with nothing usable are numbered in order as a_0, a_1, and so on.
                    id = "a_" + autoIndex++;
                }

                col.Id = id;
            }
        }

        public static IEnumerable<object> GetColumnValue(string name, object o)
        {
            var fields = name.Split(',');

            // Example: "Name,Address.City" yields the Name value, then the City of Address.
            return fields.Select(c => GetColumnValue(c.Split('.').ToList(), o));
        }

        private static object GetColumnValue(IList<string> trail, object o)
        {
            // The name match is case-sensitive, and a missing property throws instead of yielding
            // null.
            var descriptor = TypeDescriptor.GetProperties(o.GetType()).Find(trail[0], false);
            if (descriptor == null)
            {
                throw new InvalidDataException("there is no Property named:" + trail[0] + " in type " + o.GetType().Name);
            }

            var val = descriptor.GetValue(o);

            if (trail.Count == 1)
            {
                return val;
            }
            else
            {
                if (val == null)
                {
                    // A null partway along the path ends the walk with null.
                    return null;
                }

                // Removing the head consumes the trail list, which was created for this path by
                // the public overload.
                trail.RemoveAt(0);
                return GetColumnValue(trail, val);
            }
        }

        public static int GetPageCount<T>(IQueryable<T> items, int pageSize)
        {
            // Rounds up: 25 items at page size 10 give 3 pages.
            return (int)Math.Ceiling(items.Count() / (float)pageSize);
        }

        public static IQueryable<T> GetPage<T>(IQueryable<T> items, int page, int pageSize, int take = 0)
        {
            if (take == 0)
            {
                take = pageSize;
            }

            // Pages are 1-based, so page 2 at size 10 skips 10; a nonzero take reads that many
            // rows from the same offset instead of pageSize.
            return items.Skip((page - 1) * pageSize).Take(take);
        }

        public static string DateTimeFormat(bool showSeconds = false)
        {
            return Autil.CurrentDateTimeFormat(showSeconds);
        }
    }
}
