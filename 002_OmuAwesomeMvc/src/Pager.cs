/*
 * Renders page links as HTML and collapses long ranges with ellipses around the current page. Each
 * link adds a page query value to the configured URL, and the current page becomes a selected
 * button that points to '#'.
 */
using System.Text;

namespace Omu.AwesomeMvc
{
    public class Pager : AwesomeHelperBase
    {
        private int page;
        private int pageCount;
        private string cssClass;
        private string url = string.Empty;

        public Pager(AweInfo aweInfo)
            : base(aweInfo)
        {
        }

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

            // Example with 20 pages: page 3 gives 1-5 ... 20, page 17 gives 1 ... 15-20, and page
            // 10 gives 1 ... 8-12 ... 20. With fewer than 8 pages, every page is listed, and 0
            // pages gives an empty div.
            if (pageCount < 8)
            {
                sb.Append(RenderButtons(1, pageCount, page));
            }
            else if (page < 5)
            {
                sb.AppendFormat("{0} ... {1}", RenderButtons(1, 5, page), RenderButton(pageCount, page));
            }
            else if (page > pageCount - 5)
            {
                sb.AppendFormat("{0} ... {1}", RenderButton(1, page), RenderButtons(pageCount - 5, pageCount, page));
            }
            else
            {
                sb.AppendFormat("{0} ... {1} ... {2}", RenderButton(1, page), RenderButtons(page - 2, page + 2, page), RenderButton(pageCount, page));
            }
            sb.Append("</div>");
            return sb.ToString();
        }

        private string RenderButtons(int from, int to, int index)
        {
            var sb = new StringBuilder();
            for (var i = from; i <= to; i++)
            {
                sb.Append(RenderButton(i, index));
            }
            return sb.ToString();
        }

        private string RenderButton(int number, int index)
        {
            // Uses & when the URL already has a query string. For example, '/list?x=1' with page 4
            // gives '/list?x=1&page=4', and the default empty URL gives '?page=4'.
            var urlAnd = url.Contains("?") ? "&" : "?";
            var href = url + urlAnd + "page=" + number;
            // The current page links to '#' and is marked awe-selected instead of getting the page
            // URL.
            if (index == number)
            {
                return string.Format("<a href='#'><span class='awe-btn awe-selected'>{0}</span></a>", number);
            }
            return string.Format("<a href='{0}'><span class='awe-btn'>{1}</span></a>", href, number);
        }
    }
}
