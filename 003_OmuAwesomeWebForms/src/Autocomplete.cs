/*
 * Renders an autocomplete text input with an optional hidden input for a related id. `MidRender`
 * builds the attributes and resolves the controller, the prop id and its value. It then fills an
 * `autocomplete` script builder and passes it to `Util.AddCommon`. `Render` and `GetParts` both
 * call `MidRender` afresh. The resolved controller, `propId` and `propIdValue` are written back to
 * fields, so they carry over into later renders.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Web.UI;
using IHtmlString = System.Web.IHtmlString;

namespace Omu.AwesomeWebForms
{
    public class Autocomplete<TModel> : AwesomeHelperUi<TModel, Autocomplete<TModel>>, IValueHelper<Autocomplete<TModel>>, IPartRender<Autocomplete<TModel>>, IPartRenderBase, IAweValHelper, IAwePrefHelper, IAweBaseHelper, IHtmlString
    {
        private string action;
        /// <summary>
        /// The flags `autofocus`, `cache` and `encode` default to true; the numeric options `delay`
        /// and `minLength` default to 0 until a setting or setter changes them.
        /// </summary>
        private bool autofocus = true;
        private bool cache = true;
        private bool encode = true;
        private bool generatePropId;
        private string propId;
        private object propIdValue;
        private int delay;
        private int minLength;
        private string placeholder;
        private int? maxLength;
        private string url;
        private string dataFunc;
        private string itemFunc;
        private bool numeric;
        private string cacheKey;

        private Jb MidRender()
        {
            IDictionary<string, string> inAttr, uiAttr;
            Util.InitAttributes(ai, value, null, prefix, null, htmlAttributes, dictHtmlAttributes, null, null, null, out inAttr, out uiAttr, true, null);
            // The default controller is derived from the input name resolved just above, with
            // "Autocomplete" as the other input.
            controller = controller.DefaultController(inAttr["name"], "Autocomplete");

            inAttr.AddClass("awe-autocomplete");
            inAttr.AddClass(cssClass);
            // `AddIfLacks` keeps any `type` or `autocomplete` the caller passed; it only supplies
            // "text" and "off" when they are absent.
            inAttr.AddIfLacks("type", "text");
            inAttr.AddIfLacks("autocomplete", "off");
            inAttr.Phill("placeholder", placeholder);
            inAttr.Phill("maxlength", maxLength);
            inAttr.AddClass("awe-txt");

            if (!enabled)
            {
                inAttr.Add("disabled", "disabled");
            }

            var hidden = string.Empty;
            // A prop id set explicitly wins. Otherwise it comes from the input name through
            // `Settings.Autocomplete.IdFormat`. The value likewise comes from `PropIdValue`, or
            // failing that from `ViewData.Eval` on that id.
            if (generatePropId)
            {
                propId = propId ?? inAttr["name"].MakePropId(Settings.Autocomplete.IdFormat);
                propIdValue = propIdValue ?? ai.Html.ViewData.Eval(propId);
                // Each part is attribute-encoded so that quotes or angle brackets in the id or
                // value cannot break out of the attribute. A null value becomes an empty string
                // through `Convert.ToString`.
                hidden = string.Format("<input type='hidden' id='{0}' name='{1}' value='{2}' />",
                    System.Web.HttpUtility.HtmlAttributeEncode(Util.MakeId(propId, prefix)),
                    System.Web.HttpUtility.HtmlAttributeEncode(propId),
                    System.Web.HttpUtility.HtmlAttributeEncode(Convert.ToString(propIdValue)));
            }

            // The key id carries the prefix, as the hidden input id above does.
            var jb = new Jb("autocomplete").AddBool("nenc", !encode, false).F("itemFunc", itemFunc).Adds("k", Util.MakeId(propId, prefix)).Add("c", Util.ToBool(cache)).Adds("ck", cacheKey).Add("ml", minLength).Add("dl", delay).Add("af", Util.ToBool(autofocus)).Add("num", Util.ToBool(numeric));
            Util.AddCommon(new ComPrms(jb) { parents = parents, parameters = parameters, dataFunc = dataFunc, enabled = enabled, url = Util.GetUrl(ai, url, action, controller, area, dataFunc), id = inAttr["id"] });

            // The hidden input, or an empty string, follows the visible input directly in the
            // markup.
            jb.Html = string.Format("<input {1} {0} />{2}", inAttr.DictToHtmlAttr(), ai.UnobsValid(true), hidden);
            return jb;
        }

        public string[] GetParts()
        {
            return MidRender().GetParts();
        }

        private bool syncScript;

        internal override string Render()
        {
            // `syncScript`, set by `SyncScript()`, is passed to `Jb.Render`. Once set, it stays on
            // for every later render.
            return MidRender().Render(syncScript);
        }

        public Autocomplete<TModel> Encode(bool o)
        {
            encode = o;
            return this;
        }

        public Autocomplete<TModel> SyncScript()
        {
            syncScript = true;
            return this;
        }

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

        public Autocomplete<TModel> DataFunc(string o)
        {
            dataFunc = o;
            return this;
        }

        public Autocomplete<TModel> MaxLength(int? o)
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
            propIdValue = o;
            return this;
        }

        public Autocomplete<TModel> PropId<TReturn>(Expression<Func<TModel, TReturn>> o)
        {
            propId = Autil.GetExpressionText(o, ai.Html);
            return this;
        }

        public Autocomplete<TModel> PropId(string o)
        {
            propId = o;
            return this;
        }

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

        /// <summary>
        /// Only `inputAttributes` is stored.
        /// </summary>
        public Autocomplete<TModel> HtmlAttributes(object fieldAttributes, object inputAttributes)
        {
            htmlAttributes = inputAttributes;
            return this;
        }

        public Autocomplete(AweInfo o)
            : base(o)
        {
            // Settings are read first and metadata second, so where both set the same field the
            // metadata value is the one kept.
            Extensions.ReadSettings(this, typeof(Settings.Autocomplete));
            Extensions.ReadMetasAndSetContextPrefix(this, ai);
        }
    }
}
