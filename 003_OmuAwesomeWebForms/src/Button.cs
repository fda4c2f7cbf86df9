/*
 * Builds a button element through fluent setters that store state and return the same instance.
 * Render merges the object and dictionary attribute sources, fills id, onclick, disabled and type
 * only where the caller has not set them, and appends the awe-btn class plus any custom class.
 */
using System.Collections.Generic;

namespace Omu.AwesomeWebForms
{
    public class Button : AwesomeHelperBase
    {
        public Button(AweInfo aweInfo)
            : base(aweInfo)
        {
        }

        private IDictionary<string, object> dictHtmlAttributes;
        internal object htmlAttributes;
        private string cssClass;
        private string id;
        private string content;
        private string onClick;
        private bool enabled = true;

        public Button Enabled(bool o)
        {
            enabled = o;
            return this;
        }

        public Button Id(string o)
        {
            id = o;
            return this;
        }

        public Button OnClick(string o)
        {
            onClick = o;
            return this;
        }

        /// <summary>
        /// Stores the popup's string form as the onclick script.
        /// </summary>
        public Button OnClick(OpenPopup o)
        {
            onClick = o.ToString();
            return this;
        }

        public Button Text(string o)
        {
            content = o;
            return this;
        }

        public Button CssClass(string s)
        {
            cssClass = s;
            return this;
        }


        public Button HtmlAttributes(object attr)
        {
            htmlAttributes = attr;
            return this;
        }

        public Button HtmlAttributes(IDictionary<string, object> o)
        {
            dictHtmlAttributes = o;
            return this;
        }

        internal override string Render()
        {
            // Caller attributes go in first, so the AddIfLacks calls below keep any id, onclick or
            // type the caller already supplied.
            var attrs = Extensions.GetHtmlAttributesDictionary(htmlAttributes, dictHtmlAttributes);

            attrs.AddIfLacks("id", id);
            attrs.AddIfLacks("onclick", onClick);
            attrs.AddDisabled(enabled);

            attrs.AddIfLacks("type", "button");
            attrs.AddClass("awe-btn");
            attrs.AddClass(cssClass);

            return "<button {0}>{1}</button>".Fmt(attrs.DictToHtmlAttr(), content);
        }
    }
}
