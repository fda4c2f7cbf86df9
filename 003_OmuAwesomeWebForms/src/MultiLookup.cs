using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace Omu.AwesomeWebForms
{
    public class MultiLookup<T> : AwesomeHelper<T, MultiLookup<T>>
    {
        bool clearButton;
        bool fullscreen;
        string title;
        string okText;
        string cancelText;
        string searchText;
        string moreText;
        int width;
        bool widthWasSet;
        int maxWidth;
        int height;
        bool heightWasSet;
        bool modal;
        bool customSearch;
        bool searchOnChange;
        bool dragAndDrop;
        bool tableLayout;
        string mod;
        bool highlightChange;
        string popupClass;
        string getItemsUrl;
        string searchUrl;
        string selectedUrl;
        string searchFormUrl;
        string popupurl;
        string popupButtonText;

        public MultiLookup(AweInfo o)
            : base(o)
        {
            // Defaults come from the global MultiLookup settings first; everything below overrides
            // them, and the fluent methods called after construction override both.
            this.ReadSettings(typeof(Settings.MultiLookup));
            // Localized texts replace the defaults only when the text provider returns non-null,
            // so a missing translation keeps the earlier value.
            if (Settings.GetText != null)
            {
                Setv(ref title, Settings.GetText("MultiLookup", "Title"));
                Setv(ref okText, Settings.GetText("MultiLookup", "OkText"));
                Setv(ref cancelText, Settings.GetText("MultiLookup", "CancelText"));
                Setv(ref moreText, Settings.GetText("MultiLookup", "MoreText"));
                Setv(ref searchText, Settings.GetText("MultiLookup", "SearchText"));
            }
            // Runs after the texts are set, so values read from metadata take precedence over
            // settings and localized texts.
            this.ReadMetasAndSetContextPrefix(ai);
        }

        /// <summary>
        /// Assigns only non-null values, so a null from the text provider never clears an existing
        /// text.
        /// </summary>
        static void Setv(ref string s, string s1)
        {
            if (s1 != null)
                s = s1;
        }

        internal override int pro()
        {
            return 1;
        }
        
        /// <summary>
        /// used when requesting sub levels from the server using linked lookups to identify model object
        /// </summary>
        public MultiLookup<T> Mod(string o)
        {
            this.mod = o;
            return this;
        }
        
        /// <summary>
        /// used for layout purposes, it is recommended to enable it
        /// </summary>
        public MultiLookup<T> TableLayout(bool o=true)
        {
            this.tableLayout = o;
            return this;
        }
        
        /// <summary>
        /// during selecting the items, the items can be dragged and dropped to identify the position
        /// </summary>
        public MultiLookup<T> DragAndDrop(bool o)
        {
            this.dragAndDrop = o;
            return this;
        }

        /// <summary>
        /// performs searching right away without you having to hit search button
        /// </summary>
        public MultiLookup<T> SearchOnChange(bool o = true)
        {
            this.searchOnChange = o;
            return this;
        }

        /// <summary>
        /// Used to reset the field to an empty state
        /// </summary>
        public MultiLookup<T> ClearButton(bool o=true)
        {
            this.clearButton = o;
            return this;
        }
        
        /// <summary>
        /// Opens the popup in fullscreen
        /// </summary>
        public MultiLookup<T> Fullscreen(bool o = true)
        {
            this.fullscreen = o;
            return this;
        }

        /// <summary>
        /// the title of the popup
        /// </summary>
        public MultiLookup<T> Title(string o)
        {
            this.title = o;
            return this;
        }

        /// <summary>
        /// the title of the ok button
        /// </summary>
        public MultiLookup<T> OkText(string o)
        {
            this.okText = o;
            return this;
        }

        /// <summary>
		/// the title of the cancel button
        /// </summary>
        public MultiLookup<T> CancelText(string o)
        {
            this.cancelText = o;
            return this;
        }

        /// <summary>
        /// the title of the Search button
        /// </summary>
        public MultiLookup<T> SearchText(string o)
        {
            this.searchText = o;
            return this;
        }

        /// <summary>
        /// the title of the More button
        /// </summary>
        public MultiLookup<T> MoreText(string o)
        {
            this.moreText = o;
            return this;
        }

        /// <summary>
        /// the width of the popup
        /// </summary>
        public MultiLookup<T> Width(int o)
        {
            // The flag records that a width was chosen explicitly, so the client can tell a
            // deliberate value from the default one.
            this.width = o;
            widthWasSet = true;
            return this;
        }

        /// <summary>
        /// maximum width of the popup
        /// </summary>
        public MultiLookup<T> MaxWidth(int o)
        {
            this.maxWidth = o;
            return this;
        }

        /// <summary>
        /// the height of the popup
        /// </summary>
        public MultiLookup<T> Height(int o)
        {
            // As with width, the flag separates an explicit height from the default.
            this.height = o;
            this.heightWasSet = true;
            return this;
        }

        /// <summary>
        /// disables interaction with the rest of the page while the popup is open
        /// </summary>
        public MultiLookup<T> Modal(bool o = true)
        {
            this.modal = o;
            return this;
        }

        /// <summary>
        /// uses a custom search form, loaded from the search form url
        /// </summary>
        public MultiLookup<T> CustomSearch(bool o = true)
        {
            this.customSearch = o;
            return this;
        }

        /// <summary>
        /// adds an awe-changed css class name to the display field when a value is selected
        /// it works with a css class that highlights the field border for instance
        /// you can set it in the stylesheet .awe-multilookup.awe-changed{border-color:red} so the field border will be red when a value is selected
        /// </summary>
        public MultiLookup<T> HighlightChange(bool o = true)
        {
            this.highlightChange = o;
            return this;
        }

        /// <summary>
        /// The css class of the popup. Can be used for setting the width of the popup for small popups for instance
        /// </summary>
        public MultiLookup<T> PopupClass(string o)
        {
            this.popupClass = o;
            return this;
        }

        /// <summary>
        /// the url used for getting the selected items for the ajax call
        /// if missing then controller+area are used to piece it together
        /// </summary>
        public MultiLookup<T> GetItemsUrl(string o)
        {
            this.getItemsUrl = o;
            return this;
        }

        /// <summary>
        /// the url used for getting the search results
        /// if missing then controller+area are used to piece it together
        /// </summary>
        public MultiLookup<T> SearchUrl(string o)
        {
            this.searchUrl = o;
            return this;
        }

        /// <summary>
        /// the url used for getting the selected items
        /// if missing then controller+area are used to piece it together
        /// </summary>
        public MultiLookup<T> SelectedUrl(string o)
        {
            this.selectedUrl = o;
            return this;
        }
        
        /// <summary>
        /// the url used for getting the custom search form
        /// if missing then controller+area are used to piece it together
        /// </summary>
        public MultiLookup<T> SearchFormUrl(string o)
        {
            this.searchFormUrl = o;
            return this;
        }

        /// <summary>
        /// the url used to initialize a lookup popup matching this multilookup type
        /// </summary>
        public MultiLookup<T> PopupUrl(string url)
        {
            this.popupurl = url;
            return this;
        }

        /// <summary>
        /// text for button
        /// </summary>
        public MultiLookup<T> PopupButtonText(string o)
        {
            this.popupButtonText = o;
            return this;
        }

        /// <summary>
        /// Builds the client options for the field and its markup; URLs left unset fall back to
        /// actions on the configured controller and area.
        /// </summary>
        internal override Jb MidRender()
        {
            IDictionary<string, string> inAttr, uiAttr;
            InitAttributes("MultiLookup", "awe-multilookup-field", out inAttr, out uiAttr, true);

            var getitemsurl = Util.GetUrl(ai,getItemsUrl, "GetItems", controller, area);
            var searchurl = Util.GetUrl(ai,searchUrl, Settings.Lookup.SearchAction, controller, area);
            var selectedUrl = Util.GetUrl(ai,this.selectedUrl, Settings.MultiLookup.SelectedAction, controller, area);
            string searchform = null;
            // The search form URL is resolved only when custom search is on; otherwise it stays
            // null.
            if (customSearch)
                searchform = Util.GetUrl(ai, searchFormUrl, "SearchForm", controller, area);

            inAttr.AddClass("awe-multilookup");
            var disb = Util.GetDisbStr(enabled);
            var openButton = string.Format(@"<button type=""button"" class=""awe-btn awe-openbtn awe-lkpbtn"" {0}>{1}</button>",disb, popupButtonText);
            var clearBtn = this.clearButton ? Util.GetClearButton(enabled) : string.Empty;
            // Popup settings; its id is the field id with "-awepw" appended, so each field gets
            // its own popup. The popup is always flagged to load once.
            var popup = new Jb("")
                        .AddBool("fullscreen", fullscreen, false)
                        .Adds("id", inAttr["id"] + "-awepw")
                        .Adds("title", title)
                        .AddInt("width", width)
                        .AddBool("wws", widthWasSet, false)
                        .AddInt("maxw", maxWidth)
                        .AddInt("height", height)
                        .AddBool("hws", heightWasSet, false)
                        .AddBool("modal", modal, false)
                        .Adds("popupClass", popupClass)
                        .AddBool("loadOnce",true,false);

            var jb = new Jb("multilookup")
                .AddBool("nenc", !encode, false)
                .Add("p", popup.GetJsonObj())
                .Adds("nm", inAttr["name"])
                .Adds("getMultipleUrl", getitemsurl)
                .Adds("searchUrl", searchurl)
                .Adds("ok", okText)
                .Adds("cancel", cancelText)
                .Adds("st", searchText)
                .Adds("stp", searchText)
                .Adds("mt", moreText)
                .Adds("sf", searchform)
                .Adds("pu", popupurl)
                .AddBool("sc", searchOnChange, false)
                .AddBool("tl", tableLayout, false)
                .AddBool("hi", highlightChange, false)
                .Adds("selectedUrl", selectedUrl)
                .AddBool("dg", dragAndDrop, false)
                .F("md", mod)
                .Add("tag", tag.ToJson());

            // Adds the options shared by all field types: parent fields, extra parameters and the
            // enabled state, keyed by the field id.
            Util.AddCommon(new ComPrms(jb)
                               {
                                   parents = parents,
                                   parameters = parameters,
                                   parameterFunc = parameterFunc,
                                   id = inAttr["id"],
                                   enabled = enabled,
                                   type = "multilookup"
                               });

            // The visible input is disabled so that it does not post its own value; only the
            // hidden inputs inside the container carry the selection.
            inAttr.AddIfLacks("disabled", "disabled");
            // Merged into any existing class value rather than replacing it.
            inAttr.AddOrMergeVal("class", "awe-array");
            // Only added when absent, so a data-name set by the caller wins over the field name.
            inAttr.AddIfLacks("data-name", inAttr["name"]);

            var values = this.value as IEnumerable;
            string valueinput="";
            if (values != null)
            {
                foreach (var o in values)
                {
                    // One hidden input per item, all sharing the field name so they post back as a
                    // list; null items post as an empty value, and both name and value are
                    // encoded.
                    valueinput += "<input type=\"hidden\" name=\"" + inAttr["name"].Encode() + "\" value=\"" + (o ?? "").ToString().Encode() + "\">";
                }
            }
            // With no value or an empty collection, a named checkbox stands in for the hidden
            // inputs, so the array container is never left without a named input.
            if(valueinput.Length==0)
                valueinput = "<input type=\"checkbox\" name=\"" + inAttr["name"].Encode() + "\"/>";

            // The markup puts the disabled field input, the hidden value inputs, the display list,
            // the open button and the optional clear button together in one container.
            jb.Html =
                string.Format(
                    @"<div {4}><div class=""awe-elcont""><input {0} {5} /><div "+ Util.HiddenAttrOrClassHid() + ">{1}</div><ul class=\"awe-display\"><li>&nbsp;</li></ul>{2}{3}</div></div>"
                    ,inAttr.DictToHtmlAttr(),valueinput,openButton,clearBtn,uiAttr.DictToHtmlAttr(),ai.UnobsValid(unobsValid)
                    );

            return jb;
        }
    }
}
