namespace Omu.AwesomeWebForms
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Web.Mvc;

    /// <summary>
    /// Fluent api for declaring parent elements whose values are sent with the request.
    /// </summary>
    public interface IAwesomeHelperParent<out TH>
    {
        /// <summary>
        /// Specifies id of the element parent's value
        /// </summary>
        /// <param name="parentId">id of the parent element</param>
        /// <param name="alias">optionally assign a name to the parent sent to action</param>
        /// <param name="loadOnChange">the value of this element will load when the value of one of parents changes</param>
        /// <param name="context">submit parents values even when they are not on the form by using ajax:context</param>
        /// <returns></returns>
        TH Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true);
    }

    public interface IAwesomeHelper<out TH>
    {
        TH Enabled(bool o);

        TH HtmlAttributes(object o);

        TH HtmlAttributes(IDictionary<string, object> o);

        TH Area(string o);

        /// <summary>
        /// Specifies MVC Controller that it may receover Action from
        /// </summary>
        TH Controller<T>() where T : Controller;

        /// <summary>
        /// Specified name of an MVC Controller that it may receover Action from
        /// </summary>
        TH Controller(string o);

        TH Value(object o);

        /// <summary>
        /// Specifies initial selected value by a string that will be parsed to an object
        /// </summary>
        TH Svalue(string o);
        
        TH Prefix(string s);

        TH Parameter(string name, object val);
    }

    /// <summary>
    /// Generic fluent base; TH is the concrete helper type so each setter can return it for
    /// chaining.
    /// </summary>
    public abstract class AwesomeHelperUi<T, TH> : AwesomeHelperBase, IAwesomeHelperParent<TH>, IAwesomeHelper<TH>, IAweValHelper, IAwePrefHelper
        where TH : AwesomeHelperUi<T, TH>
    {
        internal string cssClass;
        internal string prefix;
        internal object value;
        internal string controller;
        internal string area;
        internal object htmlAttributes;
        internal bool enabled = true; 
        /// <summary>
        /// Parent tuples hold alias, id and loadOnChange; contrast with the four-field tuple used
        /// by AweParentAttribute.
        /// </summary>
        internal IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        internal IDictionary<string, object> parameters = new Dictionary<string, object>();
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();

        public string Pref
        {
            set { this.Prefix(value); }
        }

        /// <summary>
        /// Setter-only properties let markup assign values declaratively; they forward to the
        /// fluent methods.
        /// </summary>
        public string Sval
        {
            set { this.Svalue(value); }
        }

        /// <summary>
        /// Name is the bound model property, not an html name with a prefix.
        /// </summary>
        public string Name
        {
            get
            {
                return this.Awe == null ? null : this.Awe.Prop;
            }
        }

        public TH Enabled(bool o)
        {
            this.enabled = o;
            return (TH)this;
        }

        public TH CssClass(string s)
        {
            this.cssClass = s;
            return (TH)this;
        }

        public TH HtmlAttributes(object o)
        {
            this.htmlAttributes = o;
            return (TH)this;
        }

        /// <summary>
        /// Replaces rather than merges with the anonymous-object attributes; both are kept
        /// separately.
        /// </summary>
        public TH HtmlAttributes(IDictionary<string, object> o)
        {
            this.dictHtmlAttributes = o;
            return (TH)this;
        }

        public virtual TH Parent(
                               string parentId,
                               string alias = "parent",
                               bool loadOnChange = true,
                               bool context = true)
        {
            Util.AddParentByStr(this.ai.Html, this.parents, parentId, alias, loadOnChange, context);
            return (TH)this;
        }

        public virtual TH Parent<TReturn>(
                                          Expression<Func<T, TReturn>> parentId,
                                          string alias = "parent",
                                          bool loadOnChange = true,
                                          bool context = true)
        {
            Util.AddParentSt(this.ai.Html, this.parents, parentId, alias, loadOnChange, context);
            return (TH)this;
        }

        public TH Area(string o)
        {
            this.area = o;
            return (TH)this;
        }

        /// <summary>
        /// A type named ProductsController becomes "Products".
        /// </summary>
        public TH Controller<TController>()
            where TController : Controller
        {
            this.controller = typeof(TController).Name.RemoveSuffix("Controller");
            return (TH)this;
        }

        public TH Controller(string o)
        {
            this.controller = o;
            return (TH)this;
        }

        public TH Value(object o)
        {
            this.value = o;
            return (TH)this;
        }

        /// <summary>
        /// Stores the raw string; any parsing happens later, not here.
        /// </summary>
        public TH Svalue(string o)
        {
            this.value = o;
            return (TH)this;
        }

        public TH Prefix(string s)
        {
            this.prefix = s;
            return (TH)this;
        }

        public TH Parameter(string name, object val)
        {
            // Dictionary.Add throws on a duplicate name, unlike AweParamAttribute, which merges.
            this.parameters.Add(name, val);
            return (TH)this;
        }

        internal AwesomeHelperUi(AweInfo o)
            : base(o)
        {
        }
    }
}
