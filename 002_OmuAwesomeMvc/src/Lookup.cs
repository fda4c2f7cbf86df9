/*
 * Builds the markup and client configuration for a field that opens a popup to pick one value. The
 * constructor layers defaults in order: Settings.Lookup first, then any non-null localized strings
 * from Settings.GetText, then metadata and the context prefix. The fluent setters only store
 * options, and nothing is produced until MidRender. MidRender resolves the URLs, builds the popup
 * options, nests them inside the lookup settings and attaches the field HTML. An explicit URL
 * takes precedence over one derived from the controller and area.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Omu.AwesomeMvc
{
    public class Lookup<T> : AwesomeHelper<T, Lookup<T>>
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
        /// the settings default. heightWasSet does the same for Height.
        /// </summary>
        private bool widthWasSet;
        private int maxWidth;
        private int height;
        private bool heightWasSet;
        private bool modal;
        private bool customSearch;
        private bool searchOnChange;
        private bool tableLayout;
        private bool highlightChange;
        private string popupClass;
        private string getItemUrl;
        private string searchUrl;
        private string searchFormUrl;
        private string mod;
        private string popupurl;

        public Lookup(AweInfo o)
            : base(o)
        {
            // Runs first so that the GetText results below can replace whatever the settings step
            // assigned.
            Extensions.ReadSettings(this, typeof(Settings.Lookup));
            // GetText is optional; when it is unset, the settings values stand.
            if (Settings.GetText != null)
            {
                Setv(ref title, Settings.GetText("Lookup", "Title"));
                Setv(ref okText, Settings.GetText("Lookup", "OkText"));
                Setv(ref cancelText, Settings.GetText("Lookup", "CancelText"));
                Setv(ref moreText, Settings.GetText("Lookup", "MoreText"));
                Setv(ref searchText, Settings.GetText("Lookup", "SearchText"));
            }
            Extensions.ReadMetasAndSetContextPrefix(this, ai);
        }

        /// <summary>
        /// Assigns only a non-null replacement, so if GetText returns null for a key, the earlier
        /// value stays in place.
        /// </summary>
        private static void Setv(ref string s, string s1)
        {
            if (s1 != null) s = s1;
        }
        
        public Lookup<T> Mod(string o)
        {
            mod = o;
            return this;
        }

        public Lookup<T> PopupClass(string o)
        {
            popupClass = o;
            return this;
        }

        public Lookup<T> HighlightChange(bool o = true)
        {
            highlightChange = o;
            return this;
        }

        public Lookup<T> SearchOnChange(bool o = true)
        {
            searchOnChange = o;
            return this;
        }

        public Lookup<T> CustomSearch(bool o = true)
        {
            customSearch = o;
            return this;
        }

        public Lookup<T> ClearButton(bool o = true)
        {
            clearButton = o;
            return this;
        }

        public Lookup<T> Fullscreen(bool o = true)
        {
            fullscreen = o;
            return this;
        }

        public Lookup<T> Title(string o)
        {
            title = o;
            return this;
        }

        public Lookup<T> OkText(string o)
        {
            okText = o;
            return this;
        }

        public Lookup<T> CancelText(string o)
        {
            cancelText = o;
            return this;
        }

        public Lookup<T> SearchText(string o)
        {
            searchText = o;
            return this;
        }

        public Lookup<T> MoreText(string o)
        {
            moreText = o;
            return this;
        }

        public Lookup<T> Width(int o)
        {
            width = o;
            widthWasSet = true;
            return this;
        }

        public Lookup<T> MaxWidth(int o)
        {
            maxWidth = o;
            return this;
        }

        public Lookup<T> Height(int o)
        {
            height = o;
            heightWasSet = true;
            return this;
        }

        public Lookup<T> Modal(bool o = true)
        {
            modal = o;
            return this;
        }

        public Lookup<T> TableLayout(bool o = true)
        {
            tableLayout = o;
            return this;
        }

        public Lookup<T> GetItemUrl(string url)
        {
            getItemUrl = url;
            return this;
        }

        public Lookup<T> SearchUrl(string url)
        {
            searchUrl = url;
            return this;
        }

        public Lookup<T> SearchFormUrl(string url)
        {
            searchFormUrl = url;
            return this;
        }

        public Lookup<T> PopupUrl(string url)
        {
            popupurl = url;
            return this;
        }
        
        /// <summary>
        /// Produces the lookup settings object with its HTML attached. For example, a field with id
        /// 'Cat' gets a popup with id 'Cat-awepw'. Without GetItemUrl, the item URL is the GetItem
        /// action of the helper's controller and area.
        /// </summary>
        internal override Jb MidRender()
        {
            IDictionary<string, string> inAttr;
            IDictionary<string, string> uiAttr;
            InitAttributes("Lookup", "awe-lookup-field", out inAttr, out uiAttr, false);
            var lookupUrl = getItemUrl ?? Autil.Action(ai, "GetItem", controller, area);
            // The search action name comes from Settings.Lookup.SearchAction, which is "Search" by
            // default.
            var searchurl = searchUrl ?? Autil.Action(ai, Settings.Lookup.SearchAction, controller, area);
            // The search form URL is resolved only when CustomSearch is on. Otherwise null is
            // sent, even if SearchFormUrl was given.
            var searchFormurl = customSearch
                ? (searchFormUrl ?? Autil.Action(ai, "SearchForm", controller, area))
                : null;

            inAttr.AddClass("awe-lookup");
            var clear = "";
            // The clear button is disabled along with the field when the helper is not enabled.
            // Its label comes from settings, not from a setter.
            if (clearButton)
                clear = string.Format("<button class='awe-btn awe-clearbtn' type='button' {0}><span class='awe-icon awe-icon-x'>{1}</span></button>",
                    (isEnabled ? "" : "disabled = 'disabled'"),
                    Settings.Lookup.ClearButtonText);

            // These popup window options are nested under "p" below. "dntr" is fixed to true here;
            // PopupBase sets this flag from !removeOnClose, so this popup is marked as not removed
            // when closed.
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
            // The keys are short names read by the client script. "stp" is the search text
            // lowercased, so "Search" becomes "search". "data" and "pars" carry the parent
            // bindings and fixed parameters, and parameterFunc and mod are added through F rather
            // than as strings.
            var jb = new Jb("lookup")
                    .Adds("type", "lookup")
                    .Add("p", popup.GetJsonObj())
                    .Adds("i", inAttr["id"])
                    .Adds("getUrl", lookupUrl)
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
                    .F("parf", parameterFunc)
                    .F("md", mod)
                    .Add("tag", tag.ToJson());
            // The wrapper div takes the UI attributes, and the input takes the input attributes
            // plus the unobtrusive validation attributes. The display caption starts as a
            // non-breaking space, and the clear button markup is empty when ClearButton is off.
            jb.Html = string.Format(@"<div {1}><input {2} {0} />
<div class='awe-display'><div class='awe-caption'>&nbsp;</div></div><button type='button' class='awe-btn awe-openbtn'><span class='awe-icon awe-icon-win'>{3}</span></button>{4}</div>", inAttr.DictToHtmlAttr(), uiAttr.DictToHtmlAttr(), ai.UnobsValid(unobsValid), Settings.Lookup.PopupButtonText, clear);

            return jb;
        }
    }
}
