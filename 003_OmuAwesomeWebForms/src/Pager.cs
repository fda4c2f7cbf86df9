/*
 * Renders a bar of numbered page links as HTML. Render chooses which page numbers to show from the
 * current page and the page count. RenderButton turns each number into a link that adds a page
 * query argument to the configured URL, except the current page, which gets a selected span and a
 * "#" href. Setters chain and only store values.
 */
using System.Text;

namespace Omu.AwesomeWebForms
{
    public class Pager : AwesomeHelperBase
    {
        private int page;
        private int pageCount;
        private string cssClass;
        private string url = string.Empty;

        public Pager(AweInfo aweInfo) : base(aweInfo) { }

        public Pager Page(int o)
        {
            page = o;
            return this;
        }

        public Pager Count(int o)
        {
            pageCount = o;
            return this;
        }

        public Pager Url(string o)
        {
            url = o;
            return this;
        }

        public Pager CssClass(string o)
        {
            cssClass = o;
            return this;
        }

        internal override string Render()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("<div class='awe-pager {0}'>", cssClass ?? "");
            // With fewer than 8 pages, every page is shown. For example, a count of 6 gives 1
            // through 6, and a count of 0 gives no buttons.
            if (pageCount < 8)
            {
                sb.Append(RenderButtons(1, pageCount, page));
            }
            else if (page < 5)
            {
                // Near the start, the first five pages and the last are shown. For example, page 3
                // of 20 gives 1 2 3 4 5 ... 20.
                sb.AppendFormat("{0} ... {1}", RenderButtons(1, 5, page), RenderButton(pageCount, page));
            }
            else if (page > pageCount - 5)
            {
                // Near the end, the first page and the last six are shown. For example, page 17 of
                // 20 gives 1 ... 15 16 17 18 19 20.
                sb.AppendFormat("{0} ... {1}", RenderButton(1, page), RenderButtons(pageCount - 5, pageCount, page));
            }
            else
            {
                // Otherwise, the first page, a five-page window around the current page and the
                // last page are shown. For example, page 10 of 20 gives 1 ... 8 9 10 11 12 ... 20.
                sb.AppendFormat("{0} ... {1} ... {2}", RenderButton(1, page), RenderButtons(page - 2, page + 2, page),
                    RenderButton(pageCount, page));
            }
            sb.Append("</div>");
            return sb.ToString();
        }

        private string RenderButtons(int from, int to, int index)
        {
            var sb = new StringBuilder();
            // Both bounds are inclusive.
            for (int i = from; i <= to; i++)
            {
                sb.Append(RenderButton(i, index));
            }
            return sb.ToString();
        }

        private string RenderButton(int number, int index)
        {
            // The separator is "&" when the URL already has a query string. So "list?x=1" gives
            // "list?x=1&page=3", "list" gives "list?page=3", and the default empty URL gives
            // "?page=3".
            var query = url.Contains("?") ? "&" : "?";
            var newUrl = url + query + "page=" + number;
            if (index == number)
                return string.Format("<a href='#'><span class='awe-btn awe-selected'>{0}</span></a>", number);
            return string.Format("<a href='{0}'><span class='awe-btn'>{1}</span></a>", newUrl, number);
        }
    }
}
