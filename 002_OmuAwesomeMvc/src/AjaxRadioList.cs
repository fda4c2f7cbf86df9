/*
 * Fluent builder for an ajax radio list. Setters store the load flag, url source, data function
 * and mod. MidRender joins them with the inherited id, name, parents, parameters, enabled state
 * and tag into a radioList Jb, then attaches a wrapper div that holds the input and an empty
 * awe-display div.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;

namespace Omu.AwesomeMvc
{
	public class AjaxRadioList<T> : AwesomeHelper<T, AjaxRadioList<T>>, ILoad<AjaxRadioList<T>>
	{
		private string action;
		/// <summary>
		/// Defaults to true, so the Jb carries l = true unless Load(false) is called.
		/// </summary>
		private bool load = true;
		private string url;
		private string dataFunc;
		private string mod;
		public AjaxRadioList(AweInfo o) : base(o)
		{
			this.ReadMetasAndSetContextPrefix(o);
		}
		internal override Jb MidRender()
		{
			IDictionary<string, string> attributes;
			IDictionary<string, string> wrapperAttributes;
			InitAttributes("AjaxRadioList", "awe-ajaxradiolist-field", out attributes, out wrapperAttributes, false);
			// The input's id and name go into the Jb as i and nm. The url comes from Util.GetUrl,
			// which receives the explicit url, action, controller, area and data function.
			var jb = new Jb("radioList").AddBool("l", load).Adds("type", "radioList")
			                            .Adds("i", attributes["id"]).Adds("nm", attributes["name"])
				.Adds("url", Util.GetUrl(ai, url, action, controller, area, dataFunc)).Add("data", Util.ToData(parents)).Add("pars", Util.ToParams(parameters))
				.F("df", dataFunc).F("parf", parameterFunc).F("md", mod)
				.AddBool("e", isEnabled).Add("tag", tag.ToJson());
			// Unlike the checkbox list, the input gets no added disabled attribute and no
			// awe-array class.
			jb.Html = $"<div {Extensions.DictToHtmlAttr(wrapperAttributes)} ><input {Extensions.DictToHtmlAttr(attributes)} {Extensions.UnobsValid(ai, unobsValid)} /><div class='awe-display'></div></div>";
			return jb;
		}
		public AjaxRadioList<T> Load(bool o)
		{
			load = o;
			return this;
		}
		public AjaxRadioList<T> Mod(string o)
		{
			mod = o;
			return this;
		}
		public AjaxRadioList<T> DataFunc(string o)
		{
			dataFunc = o;
			return this;
		}
		public AjaxRadioList<T> Url(string o)
		{
			url = o;
			return this;
		}
		public AjaxRadioList<T> Action(string o)
		{
			action = o;
			return this;
		}
	}
}
