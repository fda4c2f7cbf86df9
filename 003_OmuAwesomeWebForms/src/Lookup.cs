/*
 * Renders a lookup field that picks an item from a searchable popup. The constructor applies
 * settings, then localized texts, then metadata. Setters record the popup and URL options.
 * `MidRender` resolves the get-item, search and optional search-form URLs. It nests a popup
 * options object inside a `lookup` script builder and hands that to `Util.AddCommon`. The markup
 * has a caption area, an open button and an optional clear button.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Omu.AwesomeWebForms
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
        /// Set together with `width` so that an explicit width, even 0, can be told apart from the
        /// default; it is sent as `wws`.
        /// </summary>
        private bool widthWasSet;
        private int maxWidth;
        private int height;
        /// <summary>
        /// Set together with `height` for the same reason and sent as `hws`.
        /// </summary>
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
        private string popupButtonText;

        public Lookup(AweInfo o)
            : base(o)
        {
            Extensions.ReadSettings(this, typeof(Settings.Lookup));
            // Each localized text replaces the settings value only when `GetText` returns
            // non-null.
            if (Settings.GetText != null)
            {
                Setv(ref title, Settings.GetText("Lookup", "Title"));
                Setv(ref okText, Settings.GetText("Lookup", "OkText"));
                Setv(ref cancelText, Settings.GetText("Lookup", "CancelText"));
                Setv(ref moreText, Settings.GetText("Lookup", "MoreText"));
                Setv(ref searchText, Settings.GetText("Lookup", "SearchText"));
            }
            // Metadata is read last, so where it sets the same fields as the settings or texts,
            // its values are the ones kept.
            Extensions.ReadMetasAndSetContextPrefix(this, ai);
        }

        private static void Setv(ref string s, string s1)
        {
            if (s1 != null)
            {
                s = s1;
            }
        }

        internal override int pro()
        {
            return 1;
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

        public Lookup<T> PopupButtonText(string o)
        {
            popupButtonText = o;
            return this;
        }

        internal override Jb MidRender()
        {
            IDictionary<string, string> inAttr, uiAttr;
            InitAttributes("Lookup", "awe-lookup-field", out inAttr, out uiAttr);
            // Each URL uses its explicit value when given, or else is built from the default
            // action name with the helper's controller and area.
            var url = Util.GetUrl(ai, getItemUrl, "GetItem", controller, area, null);
            var searchurl = Util.GetUrl(ai, searchUrl, Settings.Lookup.SearchAction, controller, area, null);

            string searchform = null;
            // The search-form URL is resolved only when custom search is on; otherwise `sf` stays
            // null.
            if (customSearch)
            {
                searchform = Util.GetUrl(ai, searchFormUrl, "SearchForm", controller, area, null);
            }

            inAttr.AddClass("awe-lookup");
            var disabled = enabled ? string.Empty : "disabled=\"disabled\"";

            // The open button is always rendered and takes the disabled attribute when the lookup
            // is disabled.
            var openButton = string.Format("<button type=\"button\" class=\"awe-btn awe-openbtn awe-lkpbtn\" {0} aria-label=\"open\">{1}</button>", disabled, popupButtonText);
            var clearBtn = string.Empty;
            if (clearButton)
            {
                clearBtn = Util.GetClearButton(enabled);
            }

            // The popup id derives from the input id. For example, input "Meal" gives a popup id
            // of "Meal-awepw". `loadOnce` is always true here.
            var popup = new Jb("").AddBool("fullscreen", fullscreen, false).Adds("id", inAttr["id"] + "-awepw").Adds("title", title).AddInt("width", width).AddBool("wws", widthWasSet, false).AddInt("maxw", maxWidth).AddInt("height", height).AddBool("hws", heightWasSet, false).AddBool("modal", modal, false).Adds("popupClass", popupClass).AddBool("loadOnce", true, false);

            // The search text is sent under both `st` and `stp`, and the popup options are nested
            // as a JSON object under `p`.
            var jb = new Jb("lookup").AddBool("nenc", !encode, false).Add("p", popup.GetJsonObj()).Adds("getUrl", url).Adds("searchUrl", searchurl).Adds("ok", okText).Adds("cancel", cancelText).Adds("st", searchText).Adds("stp", searchText).Adds("mt", moreText).Adds("sf", searchform).Adds("pu", popupurl).AddBool("sc", searchOnChange, false).AddBool("tl", tableLayout, false).AddBool("hi", highlightChange, false).F("md", mod).Add("tag", tag.ToJson());

            Util.AddCommon(new ComPrms(jb) { parents = parents, parameters = parameters, parameterFunc = parameterFunc, enabled = enabled, id = inAttr["id"], type = "lookup" });

            // Format argument 1 (field attributes) fills the outer `div` and argument 0 (input
            // attributes) fills the input. The caption starts as a non-breaking space.
            jb.Html = string.Format("<div {1}><div class=\"awe-elcont\"><input {2} {0} /><div class=\"awe-display\"><div class=\"awe-caption\">&nbsp;</div></div>{3}{4}</div></div>", inAttr.DictToHtmlAttr(), uiAttr.DictToHtmlAttr(), ai.UnobsValid(unobsValid), openButton, clearBtn);
            return jb;
        }
    }
}
