/*
 * Builds a button element by collecting options through chained setters; Render merges them into
 * one attribute dictionary and formats the tag.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public class Button : AwesomeHelperBase {
        /// <summary>
        /// Holds the dictionary form of the attributes; the object form is kept separately in
        /// htmlAttributes, and Render passes both to GetHtmlAttributesDictionary.
        /// </summary>
        private IDictionary<string, object> dictHtmlAttributes;

        internal object htmlAttributes;
        private  string cssClass;
        private string id;
        private string content;
        private string onClick;

        public Button(AweInfo aweInfo) : base(aweInfo) {}

        public Button Id(string o) {
            id = o;
            return this;
        }

        public Button OnClick(string o) {
            onClick = o;
            return this;
        }

        /// <summary>
        /// Stores the text from the OpenPopup's ToString as the onclick value.
        /// </summary>
        public Button OnClick(OpenPopup o) {
            onClick = o.ToString();
            return this;
        }

        public Button Text(string o) {
            content = o;
            return this;
        }

        public Button CssClass(string s) {
            cssClass = s;
            return this;
        }

        public Button HtmlAttributes(object o) {
            htmlAttributes = o;
            return this;
        }

        public Button HtmlAttributes(IDictionary<string, object> o) {
            dictHtmlAttributes = o;
            return this;
        }


        /// <summary>
        /// The id and onclick values are applied after the caller's attributes, through AddIfLacks.
        /// The type is always set to button, and the awe-btn class comes before the caller's class.
        /// The Text value is placed between the tags as given, without encoding.
        /// </summary>
        internal override string Render() {
            var d = Extensions.GetHtmlAttributesDictionary(htmlAttributes, dictHtmlAttributes);
            Extensions.AddIfLacks(d, "id", id);
            Extensions.AddIfLacks(d, "onclick", onClick);
            d.Add("type", "button");
            Extensions.AddClass(d, "awe-btn");
            Extensions.AddClass(d, cssClass);
            return string.Format(
                "<button {0}>{1}</button>", 
                Extensions.DictToHtmlAttr(d), 
                content);
        }
    }
}
