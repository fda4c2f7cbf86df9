/*
 * A leaner fluent base for UI controls. It follows the same chaining pattern as AwesomeHelper:
 * setters store settings in internal fields and return the instance cast to TH. It has no value
 * renderer, input attributes or MidRender step, and rendering is left to subclasses through
 * AwesomeHelperBase.Render.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;

namespace Omu.AwesomeMvc
{
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using System.Text.Encodings.Web;

    public abstract class AwesomeHelperUi<T, TH> : AwesomeHelperBase, IAwesomeHelperParent<TH>, IAwesomeHelper<TH> where TH : AwesomeHelperUi<T, TH>
    {
        internal string cssClass, prefix;
        internal object value;
        internal string controller, area;
        internal object htmlAttributes;
        /// <summary>
        /// Filled by the Parent overloads through the AddParentSt and AddParentByStr extensions.
        /// </summary>
        internal IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        internal IDictionary<string, object> parameters = new Dictionary<string, object>();
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        internal bool isEnabled = true;
                                
        internal AwesomeHelperUi(AweInfo o) : base(o) { }

        public TH CssClass(string s)
        {
            cssClass = s;
            return (TH)this;
        }

        public TH HtmlAttributes(object o)
        {
            htmlAttributes = o;
            return (TH)this;
        }

        /// <summary>
        /// Kept in a field separate from the object form, so both can be set; passing null replaces
        /// the default empty dictionary.
        /// </summary>
        public TH HtmlAttributes(IDictionary<string, object> o)
        {
            dictHtmlAttributes = o;
            return (TH)this;
        }

        public virtual TH Parent<TReturn>(Expression<Func<T, TReturn>> parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            ai.Html.AddParentSt(parents, parentId, alias, loadOnChange, context);
            return (TH)this;
        }

        public virtual TH Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            ai.Html.AddParentByStr(parents, parentId, alias, loadOnChange, context);
            return (TH)this;
        }

        public TH Area(string o)
        {
            area = o;
            return (TH)this;
        }

        public TH Controller<TController>() where TController : Controller
        {
            // The "Controller" suffix is removed, as in AwesomeHelper: HomeController becomes
            // "Home".
            controller = typeof(TController).Name.RemoveSuffix("Controller");
            return (TH)this;
        }

        public TH Controller(string o)
        {
            controller = o;
            return (TH)this;
        }

        public TH Value(object o)
        {
            value = o;
            return (TH)this;
        }


        public TH Svalue(string o)
        {
            // Writes the same field as Value, so the last call wins: Value(5).Svalue("x") leaves
            // "x".
            value = o;
            return (TH)this;
        }

        public TH Prefix(string s)
        {
            prefix = s;
            return (TH)this;
        }


        public TH Parameter(string name, object val)
        {
            // Dictionary.Add throws when a parameter name is added twice.
            parameters.Add(name, val);
            return (TH)this;
        }
    }
}
