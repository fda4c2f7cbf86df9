/*
 * Builds the markup for a tabbed panel from entries collected by chained Add calls, followed by
 * the rendered output of a Jb. Each Add overload stores one Tab in call order. Render walks that
 * list twice, first for the button bar and then for the panes, so the nth button and the nth pane
 * come from the same entry. The setters only store values, so they must be called before
 * rendering.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.WebPages;

namespace Omu.AwesomeWebForms
{
    public class Tabs<T> : AwesomeHelperBase
    {
        /// <summary>
        /// The order of this list sets both the button order and the pane order.
        /// </summary>
        private readonly IList<Tab> tabs = new List<Tab>();
        private string name;
        private object htmlAttributes;
        private string cssClass;

        public Tabs(AweInfo aweInfo)
            : base(aweInfo)
        {
        }

        internal override string Render()
        {
            IDictionary<String, string> contentAttr = htmlAttributes.GetHtmlAttributesDictionary();
            contentAttr.AddClass("awe-tabscontent");
            // Without a Name call, the id is a new GUID on every render. The same id is also
            // handed to ComPrms below.
            name = name ?? Guid.NewGuid().ToString();
            String html = string.Format("<div id='{0}' class='awe-tabs {1}'>", name, cssClass);
            html += "<div class='awe-tabsbar'>";
            bool first = true;
            foreach (Tab tab in tabs)
            {
                // Only the first entry gets awe-active, and only when its button is generated
                // here. A template button is emitted unchanged.
                string active = first ? "awe-active" : string.Empty;
                if (tab.Button != null)
                {
                    html += tab.Button;
                }
                else
                {
                    html += string.Format("<button type=\"button\" class=\"awe-tab-btn {0}\">{1}</button>", active, tab.Name);
                }
                first = false;
            }
            html += "</div>";
            html += string.Format("<div {0}>", contentAttr.DictToHtmlAttr());
            bool firstPane = true;
            foreach (Tab tab in tabs)
            {
                // Every pane after the first gets an inline display:none, so only the first pane
                // is visible on load.
                string display = firstPane ? string.Empty : "style=\"display:none;\"";
                string inclass = string.Format("awe-tab {0}", tab.CssClass);
                // A template-button tab gets a plain wrapper that holds the button markup. When a
                // content template was given, a div with the tab class follows the button;
                // otherwise the wrapper holds the button alone.
                if (tab.Button != null)
                {
                    string content = string.Empty;
                    if (tab.Content != null)
                    {
                        content = string.Format("<div class=\"{0}\">{1}</div>", inclass, tab.Content);
                    }
                    html += string.Format("<div {0}>{1}{2}</div>", display, tab.Button, content);
                }
                else
                {
                    // The data-caption attribute carries the title, encoded for the attribute, for
                    // panes whose button was generated here.
                    html += string.Format("<div data-caption='{0}' class='{1}' {2}>{3}</div>", Autil.Encode(tab.Name), inclass, display, tab.Content);
                }
                firstPane = false;
            }
            html += "</div>";
            html += "</div>";
            // The container id reaches the Jb through ComPrms, and its rendered output is placed
            // after the closing divs.
            var jb = new Jb("tabs");
            Util.AddCommon(new ComPrms(jb) { id = name });
            html += jb.Render(false);
            return html;
        }

        public Tabs<T> HtmlAttributes(object tabContentAttr)
        {
            htmlAttributes = tabContentAttr;
            return this;
        }

        public Tabs<T> CssClass(string o)
        {
            cssClass = o;
            return this;
        }

        public Tabs<T> Name(String o)
        {
            name = o;
            return this;
        }

        public Tabs<T> Add(String title, String content, string tabClass = null)
        {
            tabs.Add(new Tab { Name = title, Content = content, CssClass = tabClass });
            return this;
        }

        public Tabs<T> Add(String title, IHtmlString content, string tabClass = null)
        {
            // The markup is kept through ToString, so a null content throws a
            // NullReferenceException here rather than at render.
            tabs.Add(new Tab { Name = title, Content = content.ToString(), CssClass = tabClass });
            return this;
        }

        public Tabs<T> Add(String title, Func<Object, HelperResult> template, string tabClass = null)
        {
            // The template is turned into a string at Add time, using ai.Html, not when Render
            // runs.
            tabs.Add(new Tab { Name = title, Content = Autil.GetHtmlContent(template, ai.Html), CssClass = tabClass });
            return this;
        }

        public Tabs<T> Add(Func<Object, HelperResult> title, Func<Object, HelperResult> template = null, string tabClass = null)
        {
            // A null content template leaves Content null, which Render treats as a tab that has
            // only its button.
            tabs.Add(new Tab { Button = Autil.GetHtmlContent(title, ai.Html), Content = (template != null) ? Autil.GetHtmlContent(template, ai.Html) : (null), CssClass = tabClass });
            return this;
        }
    }
}
