/*
 * Renders a tab container: an empty tab bar, a content div and one div per tab carrying its
 * caption, followed by the client settings object with the container id. Tabs are added in order
 * through three Add overloads, which all store HTML strings, whether from raw text, from
 * IHtmlContent or from a Razor template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Linq.Expressions;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Omu.AwesomeMvc
{

    /// <summary>
    /// The caption, HTML content and extra class of one tab, kept in the order the tabs were added.
    /// </summary>
    internal class Tab
    {
	    public string Name { get; set; }

	    public string Content { get; set; }

	    public string CssClass { get; set; }
	}

	public class Tabs<T> : AwesomeHelperBase
	{
		private string name;
		private object htmlAttributes;
		private string cssClass;
		private readonly IList<Tab> tabs = new List<Tab>();
		public Tabs(AweInfo aweInfo) : base(aweInfo) { }

		internal override string Render()
		{
			var contentAttr = Extensions.GetHtmlAttributesDictionary(htmlAttributes, null);
		    contentAttr.AddClass("awe-tabscontent");
			// A missing name becomes a new GUID and is stored, so later renders of the same object
			// keep that id.
			name = name ?? Guid.NewGuid().ToString();
			// A null cssClass formats as empty, leaving only the awe-tabs class.
			var html = string.Format("<div id='{0}' class='awe-tabs {1}'>", name, cssClass);
		    html += "<div class='awe-tabsbar'></div>";
			html += string.Format("<div {0}>", contentAttr.DictToHtmlAttr());
			foreach (var t in tabs)
			{
				// Captions are encoded for their attribute; tab classes and content are inserted
				// unencoded, so the content is taken as raw HTML.
				html += string.Format("<div data-caption='{0}' class='awe-tab {1}'>{2}</div>", Autil.Encode(t.Name), t.CssClass, t.Content);
			}

			html += "</div>";
			html += "</div>";
            var jb = new Jb("tabs")
                .Adds("i", name);
            // The settings object is appended after the closing tags and uses the same id.
            html += jb;
			return html;
		}

		public Tabs<T> HtmlAttributes(object o)
		{
			htmlAttributes = o;
			return this;
		}

		public Tabs<T> CssClass(string o)
		{
			cssClass = o;
			return this;
		}

		public Tabs<T> Name(string o)
		{
			name = o;
			return this;
		}

		public Tabs<T> Add(string title, string content, string tabClass = null)
        {
            tabs.Add(new Tab{ Name = title, Content = content, CssClass = tabClass });
			return this;
		}

		public Tabs<T> Add(string title, IHtmlContent content, string tabClass = null)
        {
            // The HTML content is written out, so a partial view's content gives its markup.
            var sw = new StringWriter();
            content.WriteTo(sw, HtmlEncoder.Default);
            tabs.Add(new Tab { Name = title, Content = sw.ToString(), CssClass = tabClass });
			return this;
		}

        public Tabs<T> Add(string title, Func<object, HelperResult> template, string tabClass = null)
		{
			// The template is rendered to a string immediately, using the helper's Html context.
			tabs.Add(new Tab { Name = title, Content = Autil.GetHtmlContent(template, ai.Html), CssClass = tabClass });
			return this;
		}
	}
}
