/*
 * Fluent builder for an ajax checkbox list. Each setter stores one option and returns the same
 * instance so calls can be chained. MidRender joins those options with the inherited id, name,
 * parents, parameters, enabled state and tag into a Jb settings object keyed by short names. It
 * then attaches the wrapper markup as the Jb's Html, so the settings and the markup leave
 * together.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;

namespace Omu.AwesomeMvc
{
	public sealed class AjaxCheckboxList<T> : AwesomeHelper<T, AjaxCheckboxList<T>>, ILoad<AjaxCheckboxList<T>>
	{
		private string action;
		/// <summary>
		/// Defaults to true, so the Jb carries l = true unless Load(false) is called.
		/// </summary>
		private bool load = true;
		private string url;
		private string dataFunc;
		private string mod;
		public AjaxCheckboxList(AweInfo o) : base(o)
		{
			this.ReadMetasAndSetContextPrefix(o);
		}
		internal override Jb MidRender()
		{
			IDictionary<string, string> attributes;
			IDictionary<string, string> wrapperAttributes;
			InitAttributes("AjaxCheckboxList", "awe-ajaxcheckboxlist-field", out attributes, out wrapperAttributes, true);
			// The input's id and name go into the Jb as i and nm, which ties the client settings
			// to the element rendered below.
			var jb = new Jb("checkboxList").AddBool("l", load).Adds("type", "checkboxList")
			                               .Adds("i", attributes["id"]).Adds("nm", attributes["name"])
				.Adds("url", Util.GetUrl(ai, url, action, controller, area, dataFunc)).Add("data", Util.ToData(parents)).Add("pars", Util.ToParams(parameters))
				.F("df", dataFunc).F("parf", parameterFunc).F("md", mod)
				.AddBool("e", isEnabled).Add("tag", tag.ToJson());
			// AddIfLacks keeps any disabled value the caller gave; otherwise the input is written
			// with disabled="disabled".
			attributes.AddIfLacks("disabled", "disabled");
			attributes.AddOrMergeVal("class", "awe-array");
			// Markup is a wrapper div holding the input plus an empty awe-display div.
			jb.Html = $"<div {Extensions.DictToHtmlAttr(wrapperAttributes)} ><input {Extensions.DictToHtmlAttr(attributes)} {Extensions.UnobsValid(ai, unobsValid)} /><div class='awe-display'></div></div>";
			return jb;
		}
		public AjaxCheckboxList<T> Load(bool o)
		{
			load = o;
			return this;
		}
		public AjaxCheckboxList<T> Mod(string o)
		{
			mod = o;
			return this;
		}
		public AjaxCheckboxList<T> DataFunc(string o)
		{
			dataFunc = o;
			return this;
		}
		public AjaxCheckboxList<T> Url(string o)
		{
			url = o;
			return this;
		}
		public AjaxCheckboxList<T> Action(string o)
		{
			action = o;
			return this;
		}
	}
}
