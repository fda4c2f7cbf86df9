/*
 * Fluent builder for an ajax list that renders either a ul or a table shell followed by a Jb
 * settings object. The constructor applies library settings first, then any localized MoreText,
 * then the context prefix. After that, setters override those values until Render combines them.
 * Render derives the element id from the full field name and prefix and picks the search URL. It
 * appends the Jb after the wrapper markup.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;

namespace Omu.AwesomeMvc
{
	public sealed class AjaxList<T> : AwesomeHelperBase, IAwesomeHelperParent<AjaxList<T>>
	{
		private string action;
		private string moreText;
		private string url;
		internal string parameterFunc;
		private object htmlAttributes;
		private string prefix;
		private string cssClass;
		private bool tableLayout;
		private bool loadOnParentChange;
		/// <summary>
		/// Each entry holds the tuple that Util.AddParentByStr or Util.AddParentSt builds from a
		/// parent id, alias, loadOnChange and context; Util.ToData turns the list into the data
		/// value.
		/// </summary>
		private readonly IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
		private readonly IDictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>
		/// The object and dictionary forms of HtmlAttributes are kept apart and merged only in
		/// Render by GetHtmlAttributesDictionary.
		/// </summary>
		internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();

		public AjaxList(AweInfo aweInfo) : base(aweInfo)
		{
			Extensions.ReadSettings(this, typeof(Settings.AjaxList));
			if (Settings.GetText != null)
				Setv(ref moreText, Settings.GetText("AjaxList", "MoreText"));
			// Taken from the Html context here and replaced outright if Prefix() is called later.
			prefix = AweUtil.GetContextPrefix(aweInfo.Html);
		}

		private static void Setv(ref string s, string s1)
		{
			if (s1 != null)
				s = s1;
		}

		public AjaxList<T> LoadOnParentChange(bool o)
		{
			loadOnParentChange = o;
			return this;
		}

		public AjaxList<T> TableLayout(bool o)
		{
			tableLayout = o;
			return this;
		}
		public AjaxList<T> HtmlAttributes(object o)
		{
			htmlAttributes = o;
			return this;
		}
		public AjaxList<T> HtmlAttributes(IDictionary<string, object> o)
		{
			dictHtmlAttributes = o;
			return this;
		}
		public AjaxList<T> Url(string o)
		{
			url = o;
			return this;
		}
		public AjaxList<T> MoreText(string o)
		{
			moreText = o;
			return this;
		}
		public AjaxList<T> Action(string o)
		{
			action = o;
			return this;
		}
		public AjaxList<T> Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
		{
			Util.AddParentByStr(ai.Html, parents, parentId, alias, loadOnChange, context);
			return this;
		}
		public AjaxList<T> Parent<TReturn>(Expression<Func<T, TReturn>> parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
		{
			Util.AddParentSt(ai.Html, parents, parentId, alias, loadOnChange, context);
			return this;
		}
		public AjaxList<T> Parameter(string name, object value)
		{
			// Dictionary.Add throws if the same parameter name is passed twice.
			parameters.Add(name, value);
			return this;
		}
		public AjaxList<T> ParameterFunc(string jsfunc)
		{
			parameterFunc = jsfunc;
			return this;
		}
		public AjaxList<T> Prefix(string s)
		{
			prefix = s;
			return this;
		}
		public AjaxList<T> CssClass(string s)
		{
			cssClass = s;
			return this;
		}
		internal override string Render()
		{
			string name = Util.FullName(ai);

			IDictionary<string, string> html = Extensions.GetHtmlAttributesDictionary(htmlAttributes, dictHtmlAttributes);

			// A caller-supplied id wins; otherwise the id comes from the full name and the prefix.
			html.AddIfLacks("id", AinfUtil.GetId(ai, name, prefix));
			html.AddClass("awe-ajaxlist");
			if (cssClass != null)
				html.AddClass(cssClass);

			// In table layout awe-srl goes on the tbody instead of the outer element, so exactly
			// one element carries it.
			if (!tableLayout)
				html.AddClass("awe-srl");
			string wrapper = tableLayout
				? $"<table {Extensions.DictToHtmlAttr(html)}><thead></thead><tbody class='awe-srl'></tbody></table>"
				: $"<ul {Extensions.DictToHtmlAttr(html)}></ul>";
			// An explicit url wins. Otherwise the controller is the property name plus AjaxList,
			// and the action defaults to Search: property Categories with no action gives action
			// Search on controller CategoriesAjaxList.
			string searchUrl = url ?? Autil.Action(ai, action ?? "Search", ai.Prop + "AjaxList", null);

			var jb = new Jb("ajaxList")
				.Adds("type", "ajaxList")
				.Adds("searchUrl", searchUrl)
				.Adds("i", html["id"])
				.Add("data", Util.ToData(parents))
				.Add("pars", Util.ToParams(parameters))
				.Adds("mt", moreText)
				.AddBool("tl", tableLayout)
				.AddBool("lpc", loadOnParentChange)
				.F("parf", parameterFunc);
			// The Jb is appended to the wrapper as a string, so the settings follow the markup
			// directly.
			return wrapper + jb;
		}
	}
}
