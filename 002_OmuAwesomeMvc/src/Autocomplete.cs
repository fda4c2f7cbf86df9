/*
 * Builds an autocomplete text input through a fluent API: each setter stores one field and returns
 * this, so calls chain, and nothing is built until Render or GetParts calls MidRender. The
 * constructor loads defaults from Settings.Autocomplete before reading metadata, so fluent calls
 * made afterwards override them. MidRender turns the fields into input attributes, an optional
 * hidden input for the property id, and a Jb of settings under short keys.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;

namespace Omu.AwesomeMvc
{
    public class Autocomplete<TModel> : AwesomeHelperUi<TModel, Autocomplete<TModel>>, IPartRender<Autocomplete<TModel>>
    {
        /// <summary>
        /// The field initializers start cache and autofocus at true; every other flag starts false
        /// and every number at zero.
        /// </summary>
        private bool cache = true, autofocus = true;
        private string action, cacheKey;
        private bool generatePropId;
        private string propId;
        private object propIdValue;
        private int delay;
        private int minLength;
        private string placeholder;
        /// <summary>
        /// Nullable, so that an unset length stays distinct from an explicit zero.
        /// </summary>
        private int? maxLength;
        private string url, dataFunc, itemFunc;
        private bool numeric, syncScript;


        public Autocomplete(AweInfo o) : base(o)
        {
            this.ReadSettings(typeof(Settings.Autocomplete));
            this.ReadMetasAndSetContextPrefix(ai);
        }

        private Jb MidRender()
        {
            IDictionary<string, string> inAttr, uiAttr;
            Util.InitAttributes(ai, value, null, prefix, null, htmlAttributes, dictHtmlAttributes, null, null, null,
                out inAttr, out uiAttr, true, null, false);

            // Reads the name attribute, which is only present after InitAttributes has filled
            // inAttr, so this step must come after that call.
            controller = controller.DefaultController(inAttr["name"], "Autocomplete");
            inAttr.AddClass("awe-autocomplete");
            inAttr.AddClass(cssClass);
            inAttr.AddIfLacks("type", "text");
            inAttr.AddIfLacks("autocomplete", "off");

            inAttr.Phill("placeholder", placeholder);
            inAttr.Phill("maxlength", maxLength);

            inAttr.AddClass("awe-txt");

            var hidden = string.Empty;
            // A propId or propIdValue set explicitly takes precedence. Otherwise the id is built
            // from the input name with Settings.Autocomplete.IdFormat, and the value is evaluated
            // from ViewData under that id. The id, the name and the value are each HTML-encoded
            // before they go into the hidden input.
            if (generatePropId)
            {
                propId = propId ?? Extensions.MakePropId(inAttr["name"], Settings.Autocomplete.IdFormat);
                propIdValue = propIdValue ?? ai.Html.ViewData.Eval(propId);
                hidden = $"<input type='hidden' id='{Autil.HtmlEncode(Util.MakeId(propId, prefix))}' name='{Autil.HtmlEncode(propId)}' value='{Autil.HtmlEncode(Convert.ToString(propIdValue))}' />";
            }

            // Key map: i is the input id, u the url from GetUrl, df and itemFunc are the two
            // functions, k is the prefixed prop id, c is cache, ck the cache key, ml the minimum
            // length, dl the delay, af autofocus and num numeric.
            var jb = new Jb("autocomplete")
                .Adds("i", inAttr["id"])
                .Adds("u", Util.GetUrl(ai, url, action, controller, area, dataFunc))
                .F("df", dataFunc)
                .F("itemFunc", itemFunc)
                .Add("data", Util.ToData(parents))
                .Add("pars", Util.ToParams(parameters))
                .Adds("k", Util.MakeId(propId, prefix))
                .Add("c", cache.ToBool())
                .Adds("ck", cacheKey)
                .Add("ml", minLength)
                .Add("dl", delay)
                .Add("af", autofocus.ToBool())
                .Add("num", numeric.ToBool());
            // When a hidden prop-id input was generated, it follows the visible input directly;
            // otherwise hidden adds nothing.
            jb.Html = $"<input {ai.UnobsValid(true)} {inAttr.DictToHtmlAttr()} />{hidden}";
            return jb;
        }

        public string[] GetParts()
        {
            return MidRender().GetParts();
        }

        internal override string Render()
        {
            return MidRender().Render(syncScript);
        }


        /// <summary>
        /// There is no way to turn this off again: once it is called, Render passes true.
        /// </summary>
        public Autocomplete<TModel> SyncScript()
        {
            syncScript = true;
            return this;
        }

        /// <summary>
        /// Cache can only be used if the data func is constant
        /// </summary>        
        public Autocomplete<TModel> Cache(bool o)
        {
            cache = o;
            return this;
        }

        public Autocomplete<TModel> CacheKey(string o)
        {
            cacheKey = o;
            return this;
        }

        public Autocomplete<TModel> Autofocus(bool o)
        {
            autofocus = o;
            return this;
        }

        public Autocomplete<TModel> Numeric(bool o)
        {
            numeric = o;
            return this;
        }

        public Autocomplete<TModel> Url(string o)
        {
            url = o;
            return this;
        }

        public Autocomplete<TModel> ItemFunc(string o)
        {
            itemFunc = o;
            return this;
        }

        ///<summary>
        /// the data function to send items to the server when querying
        ///</summary>
        public Autocomplete<TModel> DataFunc(string o)
        {
            dataFunc = o;
            return this;
        }

        public Autocomplete<TModel> MaxLength(int o)
        {
            maxLength = o;
            return this;
        }

        public Autocomplete<TModel> Placeholder(string o)
        {
            placeholder = o;
            return this;
        }

        public Autocomplete<TModel> MinLength(int o)
        {
            minLength = o;
            return this;
        }

        public Autocomplete<TModel> Delay(int o)
        {
            delay = o;
            return this;
        }

        public Autocomplete<TModel> PropIdValue(object o)
        {
            this.propIdValue = o;
            return this;
        }

        /// <summary>
        /// Stores the expression's text, which is the same string form that the string overload
        /// accepts.
        /// </summary>
        public Autocomplete<TModel> PropId<TReturn>(System.Linq.Expressions.Expression<Func<TModel, TReturn>> o)
        {
            propId = Autil.GetExpressionText(o);
            return this;
        }

        public Autocomplete<TModel> PropId(string o)
        {
            propId = o;
            return this;
        }

        /// <summary>
        /// When this is false, propId is still sent under the k key, but propIdValue is ignored and
        /// no hidden input is written.
        /// </summary>
        public Autocomplete<TModel> GeneratePropId(bool o)
        {
            generatePropId = o;
            return this;
        }

        public Autocomplete<TModel> Action(string o)
        {
            action = o;
            return this;
        }
    }
}
