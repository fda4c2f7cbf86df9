/*
 * Fluent builder for an ajax dropdown that renders a hidden input paired with an empty select.
 * Setters record the url source, data function, load flag and the select's own attributes.
 * MidRender builds the input attributes, derives the select's id and class from them, and returns
 * a Jb holding both the client settings and the markup.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;
using Newtonsoft.Json;

namespace Omu.AwesomeMvc
{
	public class AjaxDropdown<T> : AwesomeHelper<T, AjaxDropdown<T>>, ILoad<AjaxDropdown<T>>
	{
		private string action;
		private string url;
		private string dataFunc;
		private bool load = true;
		/// <summary>
		/// Starts as an empty dictionary, so MidRender can add the select's id and class even when
		/// EditorHtmlAttributes is never called.
		/// </summary>
		private IDictionary<string, string> editorHtmlAttributes = new Dictionary<string, string>();

		public AjaxDropdown(AweInfo o) : base(o)
		{
			this.ReadMetasAndSetContextPrefix(ai);
		}
		public AjaxDropdown<T> EditorHtmlAttributes(IDictionary<string, string> o)
		{
			// The dictionary is copied, so the id and class that MidRender adds later do not
			// change the caller's dictionary.
			editorHtmlAttributes = new Dictionary<string, string>(o);
			return this;
		}
		public AjaxDropdown<T> Load(bool o)
		{
			load = o;
			return this;
		}
		public AjaxDropdown<T> DataFunc(string o)
		{
			dataFunc = o;
			return this;
		}
		public AjaxDropdown<T> Url(string o)
		{
			url = o;
			return this;
		}
		public AjaxDropdown<T> Action(string o)
		{
			action = o;
			return this;
		}
		internal override Jb MidRender()
		{
			IDictionary<string, string> attributes;
			IDictionary<string, string> wrapperAttributes;
			InitAttributes("AjaxDropdown", "awe-ajaxdropdown-field", out attributes, out wrapperAttributes, false);
			// The select's id is derived from the input's: input id Country gives Country-awed,
			// unless the caller already set an id.
			editorHtmlAttributes.AddIfLacks("id", attributes["id"] + "-awed");
			editorHtmlAttributes.AddClass("awe-display");

			var jb = new Jb("add").AddBool("l", load).Adds("type", "add").Adds("i", attributes["id"])
				.Adds("url", Util.GetUrl(ai, url, action, controller, area, dataFunc)).Add("data", Util.ToData(parents)).Add("pars", Util.ToParams(parameters))
				.F("df", dataFunc).F("parf", parameterFunc).AddBool("e", isEnabled);

			// The input is written with data-notr='1'. The select stays empty here, with no
			// options in the markup.
			jb.Html = $@"<div {Extensions.DictToHtmlAttr(wrapperAttributes)}><input data-notr='1' {Extensions.DictToHtmlAttr(attributes)} {Extensions.UnobsValid(ai, unobsValid)} /><select {Extensions.DictToHtmlAttr(editorHtmlAttributes)} ></select></div>";
			return jb;
		}
	}
}
