/*
 * Builds the markup and client configuration for a field that opens a popup to pick several
 * values. Defaults come from Settings.MultiLookup, then from non-null GetText strings, then from
 * metadata and the context prefix. MidRender resolves the items, search and selected URLs and
 * nests the popup options in the multilookup settings. It then renders a disabled display input,
 * with the current values written as hidden inputs so that the selection posts under the field
 * name. It differs from Lookup in the selected URL, drag and drop, the name key and the value
 * inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Omu.AwesomeMvc
{
    public class MultiLookup<T> : AwesomeHelper<T, MultiLookup<T>>
    {
        private bool clearButton;
        private bool fullscreen;
        private string title;
        private string okText;
        private string cancelText;
        private string searchText;
        private string moreText;
        private int width;
        /// <summary>
        /// Only Width sets this flag, so the client can tell an explicit width, including 0, from
        /// the default. heightWasSet does the same for Height.
        /// </summary>
        private bool widthWasSet;
        private int maxWidth;
        private int height;
        private bool heightWasSet;
        private bool modal;
        private bool customSearch;
        private bool searchOnChange;
        private bool dragAndDrop;
        private bool tableLayout;
        private string mod;
        private bool highlightChange;
        private string popupClass;
        private string getItemsUrl;
        private string searchUrl;
        private string selectedUrl;
        private string searchFormUrl;
        private string popupurl;

        public MultiLookup(AweInfo o)
            : base(o)
        {
            // Runs first so that the localized strings below can replace what the settings step
            // assigned.
            Extensions.ReadSettings(this, typeof(Settings.MultiLookup));
            if (Settings.GetText != null)
            {
                Setv(ref title, Settings.GetText("MultiLookup", "Title"));
                Setv(ref okText, Settings.GetText("MultiLookup", "OkText"));
                Setv(ref cancelText, Settings.GetText("MultiLookup", "CancelText"));
                Setv(ref moreText, Settings.GetText("MultiLookup", "MoreText"));
                Setv(ref searchText, Settings.GetText("MultiLookup", "SearchText"));
            }
            Extensions.ReadMetasAndSetContextPrefix(this, ai);
        }

        /// <summary>
        /// Assigns only a non-null replacement, so a null from GetText keeps the earlier value.
        /// </summary>
        private static void Setv(ref string s, string s1)
        {
            if (s1 != null) s = s1;
        }

        public MultiLookup<T> Mod(string o)
        {
            mod = o;
            return this;
        }

        public MultiLookup<T> TableLayout(bool o = true)
        {
            tableLayout = o;
            return this;
        }

        /// <summary>
        /// Unlike the other flag setters, this one has no default argument, so the value must
        /// always be passed. Settings.MultiLookup holds DragAndDrop = true.
        /// </summary>
        public MultiLookup<T> DragAndDrop(bool o)
        {
            dragAndDrop = o;
            return this;
        }

        public MultiLookup<T> SearchOnChange(bool o = true)
        {
            searchOnChange = o;
            return this;
        }

        public MultiLookup<T> ClearButton(bool o = true)
        {
            clearButton = o;
            return this;
        }

        public MultiLookup<T> Fullscreen(bool o = true)
        {
            fullscreen = o;
            return this;
        }

        public MultiLookup<T> Title(string o)
        {
            title = o;
            return this;
        }

        public MultiLookup<T> OkText(string o)
        {
            okText = o;
            return this;
        }

        public MultiLookup<T> CancelText(string o)
        {
            cancelText = o;
            return this;
        }

        public MultiLookup<T> SearchText(string o)
        {
            searchText = o;
            return this;
        }

        public MultiLookup<T> MoreText(string o)
        {
            moreText = o;
            return this;
        }

        public MultiLookup<T> Width(int o)
        {
            width = o;
            widthWasSet = true;
            return this;
        }

        public MultiLookup<T> MaxWidth(int o)
        {
            maxWidth = o;
            return this;
        }

        public MultiLookup<T> Height(int o)
        {
            height = o;
            heightWasSet = true;
            return this;
        }

        public MultiLookup<T> Modal(bool o = true)
        {
            modal = o;
            return this;
        }

        public MultiLookup<T> CustomSearch(bool o = true)
        {
            customSearch = o;
            return this;
        }

        public MultiLookup<T> HighlightChange(bool o = true)
        {
            highlightChange = o;
            return this;
        }

        public MultiLookup<T> PopupClass(string o)
        {
            popupClass = o;
            return this;
        }

        public MultiLookup<T> GetItemsUrl(string o)
        {
            getItemsUrl = o;
            return this;
        }

        public MultiLookup<T> SearchUrl(string o)
        {
            searchUrl = o;
            return this;
        }

        public MultiLookup<T> SelectedUrl(string o)
        {
            selectedUrl = o;
            return this;
        }

        public MultiLookup<T> SearchFormUrl(string o)
        {
            searchFormUrl = o;
            return this;
        }

        public MultiLookup<T> PopupUrl(string url)
        {
            popupurl = url;
            return this;
        }

        /// <summary>
        /// Produces the multilookup settings object with its HTML attached. As in Lookup, the popup
        /// id is the input id plus '-awepw'.
        /// </summary>
        internal override Jb MidRender()
        {
            IDictionary<string, string> inAttr;
            IDictionary<string, string> uiAttr;
            InitAttributes("MultiLookup", "awe-multilookup-field", out inAttr, out uiAttr, true);
            // Without explicit URLs, the items URL is the GetItems action and the selected URL
            // uses Settings.MultiLookup.SelectedAction, both on the helper's controller and area.
            var lookupUrl = getItemsUrl ?? Autil.Action(ai, "GetItems", controller, area);
            // The search action name is read from Settings.Lookup.SearchAction, not from the
            // MultiLookup settings.
            var searchurl = searchUrl ?? Autil.Action(ai, Settings.Lookup.SearchAction, controller, area);
            var selectedurl = selectedUrl ?? Autil.Action(ai, Settings.MultiLookup.SelectedAction, controller, area);
            // The search form URL is resolved only when CustomSearch is on; otherwise null is
            // sent.
            var searchFormurl = customSearch ? (searchFormUrl ?? Autil.Action(ai, "SearchForm", controller, area)) : null;

            inAttr.AddClass("awe-multilookup");
            var clear = "";
            // The clear button is disabled with the field when the helper is not enabled, and its
            // label comes from Settings.MultiLookup.ClearButtonText.
            if (clearButton)
                clear = string.Format("<button class='awe-btn awe-clearbtn' type='button' {0}><span class='awe-icon awe-icon-x'>{1}</span></button>",
                    (isEnabled ? "" : "disabled = 'disabled'"),
                    Settings.MultiLookup.ClearButtonText);

            // The popup options are nested under "p". "dntr" is fixed to true, the flag PopupBase
            // derives from !removeOnClose, so this popup is marked as not removed on close.
            var popup = new Jb("")
                   .AddBool("f", fullscreen)
                   .Adds("i", inAttr["id"] + "-awepw")
                   .Adds("t", title)
                   .AddInt("w", width)
                   .AddBool("wws", widthWasSet)
                   .AddInt("mw", maxWidth)
                   .AddInt("h", height)
                   .AddBool("hws", heightWasSet)
                   .AddBool("m", modal)
                   .Adds("pc", popupClass)
                   .AddBool("dntr", true);
            // Besides the keys Lookup uses, this object carries the input name as "nm", the
            // selected-items URL and the drag-and-drop flag "dg". "stp" is the lowercased search
            // text, and parameterFunc and mod go through F.
            var jb = new Jb("multilookup")
                    .Adds("type", "multilookup")
                    .Add("p", popup.GetJsonObj())
                    .Adds("i", inAttr["id"])
                    .Adds("nm", inAttr["name"])
                    .Adds("getMultipleUrl", lookupUrl)
                    .Adds("searchUrl", searchurl)
                    .Add("data", Util.ToData(parents))
                    .Add("pars", Util.ToParams(parameters))
                    .Adds("ok", okText)
                    .Adds("cancel", cancelText)
                    .Adds("st", searchText)
                    .Adds("stp", searchText.ToLower())
                    .Adds("mt", moreText)
                    .Adds("sf", searchFormurl)
                    .Adds("pu", popupurl)
                    .AddBool("sc", searchOnChange)
                    .AddBool("tl", tableLayout)
                    .AddBool("hi", highlightChange)
                    .Adds("selectedUrl", selectedurl)
                    .AddBool("dg", dragAndDrop)
                    .F("parf", parameterFunc)
                    .F("md", mod)
                    .Add("tag", tag.ToJson());

            // The main input gets disabled unless the input attributes already have it. Disabled inputs are not
            // posted, so only the hidden inputs below carry the selected values.
            inAttr.AddIfLacks("disabled", "disabled");
            inAttr.AddOrMergeVal("class", "awe-array");
            // data-name defaults to the input name, and an existing data-name is kept.
            inAttr.AddIfLacks("data-name", inAttr["name"]);
            // An enumerable value, such as a list of ids, yields one hidden input per item. A null
            // or non-enumerable value yields none.
            var values = value as IEnumerable;
            var valueInputs = "";
            if (values != null)
                foreach (var v in values)
                    valueInputs += "<input type='hidden' name='" + Autil.Encode(inAttr["name"]) + "' value='" + Autil.Encode((v ?? "").ToString()) + "'>";
            // When no hidden inputs were produced, a single checkbox with the field name is
            // written instead. Browsers do not submit an unchecked checkbox, so no value posts for
            // the name.
            if (valueInputs.Length == 0)
                valueInputs = "<input type='checkbox' name='" + Autil.Encode(inAttr["name"]) + "'/>";

            // The wrapper takes the UI attributes, and the input takes the input attributes and
            // the validation attributes. The value inputs sit in a hidden div, and the display
            // list starts with one blank item.
            jb.Html = string.Format(@"<div {4}><input {0} {5} /><div style='display:none;'>{1}</div>
<ul class='awe-display'><li>&nbsp;</li></ul><button type='button' class='awe-btn awe-openbtn'><span class='awe-icon awe-icon-win'>{2}</span></button>{3}</div>", inAttr.DictToHtmlAttr(), valueInputs, Settings.MultiLookup.PopupButtonText, clear, uiAttr.DictToHtmlAttr(), ai.UnobsValid(unobsValid));
            return jb;
        }

    }
}
