#region using

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;

#endregion

namespace Omu.AwesomeWebForms
{
    /// <summary>
    /// Fluent base for the widget helpers. THelper is the concrete type, so each setter returns it
    /// for chaining.
    /// </summary>
    public abstract class AwesomeHelper<TModel, THelper> : AwesomeHelperBase, IAwesomeHelperParent<THelper>, IValueHelper<THelper>, IPartRender<THelper>, IPartRenderBase, IAweValHelper, IAwePrefHelper, IAweBaseHelper, IHtmlString
        where THelper : AwesomeHelper<TModel, THelper>
    {
        internal string cssClass;

        internal string prefix;
        internal object value;
        internal Func<object, string> valueRenderer;

        internal string svalue;
        internal string parameterFunc;
        internal string controller;
        internal string area;
        internal object htmlAttributes;
        internal object inputHtmlAttributes;
        internal bool encode = true;
        internal bool autoUrl = true;
        internal bool enabled = true;
        internal bool unobsValid = true;
        internal bool syncScript;
        internal IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        internal IDictionary<string, object> parameters = new Dictionary<string, object>();
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        internal IDictionary<string, object> inputDictHtmlAttributes = new Dictionary<string, object>();
        internal object tag;
        internal AwesomeHelper(AweInfo aweInfo) : base(aweInfo)
        {
        }
        /// <summary>
        /// Builds the widget's client settings and markup. Render and GetParts each call it, so it
        /// runs once per call.
        /// </summary>
        internal abstract Jb MidRender();

        public AweInfo AweInfo { get { return ai; } }
        /// <summary>
        /// Property forms of Prefix and Svalue so they can be set with an initializer.
        /// </summary>
        public string Pref { set { Prefix(value); } }
        public string Sval { set { Svalue(value); } }
        public string Name
        {
            get
            {
                if (Awe == null)
                    return null;
                return Awe.Prop;
            }
        }

        /// <summary>
        /// default is Html.Encode, use this with true or false to encode or not to encode 
        /// valid for checkboxlist and radiolist for each item, for other helpers the whole html is encoded
        /// </summary>
        public THelper Encode(bool o)
        {
            encode = o;
            return (THelper)this;
        }
        /// <summary>
        /// if not enabled the field value will be disabled and wont be posted back to the server
        /// however can be used for client side only purposes
        /// </summary>
        public THelper Enabled(bool o)
        {
            enabled = o;
            return (THelper)this;
        }
        /// <summary>
        /// if true the controller name is deduced by convention
        /// </summary>
        public THelper AutoUrl(bool o)
        {
            autoUrl = o;
            return (THelper)this;
        }
        public THelper SyncScript()
        {
            syncScript = true;
            return (THelper)this;
        }
        /// <summary>
        /// custom data passed to the client side widget
        /// </summary>
        public THelper Tag(object o)
        {
            tag = o;
            return (THelper)this;
        }
        /// <summary>
        /// an extra css class to add to the class provided by convention ("awe-[widgetname]")
        /// </summary>
        public THelper CssClass(string s)
        {
            cssClass = s;
            return (THelper)this;
        }
        /// <summary>
        /// an html attribute for the main div dom element and the hidden input element
        /// </summary>
        public THelper HtmlAttributes(object fieldAttr, object inputAttr = null)
        {
            htmlAttributes = fieldAttr;
            inputHtmlAttributes = inputAttr;
            return (THelper)this;
        }
        /// <summary>
        /// an html attribute for the main div dom element and the hidden input element
        /// </summary>
        public THelper HtmlAttributes(IDictionary<string, object> fieldAttr, IDictionary<string, object> inputAttr = null)
        {
            // A null dictionary replaces the default empty one.
            dictHtmlAttributes = fieldAttr;
            inputDictHtmlAttributes = inputAttr;
            return (THelper)this;
        }
        /// <summary>
        /// identify a parent by its id with an alias (that will be used by ajax to populate 
        /// the url)
        /// </summary>
        public virtual THelper Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            // The parent id is taken as given, with only the context prefix added.
            Util.AddParentByStr(ai.Html, parents, parentId, alias, loadOnChange, context);
            return (THelper)this;
        }
        /// <summary>
        /// identify a parent with a strongly typed html helper method for a property of the model
        /// it will use the model for property accesors and the template path if the method is invoked from a template
        /// with an alias (that will be used by ajax to populate the url)
        /// </summary>
        public virtual THelper Parent<TReturn>(Expression<Func<TModel, TReturn>> parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            Util.AddParentSt(ai.Html, parents, parentId, alias, loadOnChange, context);
            return (THelper)this;
        }
        /// <summary>
        /// a js function that can be used to give extra parameters to the url - jquery $.param() will be applyed to result
        /// with an alias (that will be used by ajax to populate the url)
        /// </summary>
        public THelper ParameterFunc(string jsfunc)
        {
            parameterFunc = jsfunc;
            return (THelper)this;
        }
        /// <summary>
        /// for mvc routing - will give an explicit area name for the helper
        /// </summary>
        public THelper Area(string o)
        {
            area = o;
            return (THelper)this;
        }
        /// <summary>
        /// will override the controller name deduced from the convention or explicit settings
        /// </summary>
        public THelper Controller<TController>() where TController : Controller
        {
            controller = typeof(TController).Name.RemoveSuffix("Controller");
            return (THelper)this;
        }
        /// <summary>
        /// will override the controller name deduced from the convention or explicit settings
        /// </summary>
        public THelper Controller(string o)
        {
            controller = o;
            return (THelper)this;
        }
        /// <summary>
        /// the new value of the widget
        /// </summary>
        public THelper Value(object o)
        {
            value = o;
            return (THelper)this;
        }
        /// <summary>
        /// whether to render the unobtrusive validation attributes
        /// </summary>
        public THelper UnobsValid(bool o)
        {
            unobsValid = o;
            return (THelper)this;
        }
        public THelper ValueRenderer(Func<object, string> o)
        {
            valueRenderer = o;
            return (THelper)this;
        }
        /// <summary>
        /// the string value of the widget
        /// </summary>
        public THelper Svalue(string o)
        {
            svalue = o;
            return (THelper)this;
        }
        /// <summary>
        /// custom prefix for client side item id (prefix + item.id = final id)
        /// </summary>
        public THelper Prefix(string s)
        {
            prefix = s;
            return (THelper)this;
        }
        /// <summary>
        /// add a parameter to the url - user be refreshed with refreshBtn() js function
        /// </summary>
        public THelper Parameter(string name, object val)
        {
            // Dictionary.Add throws if the same parameter name is added twice.
            parameters.Add(name, val);
            return (THelper)this;
        }

        internal void InitAttributes(String conventionControllerNamePostfix, String fieldClass, out IDictionary<string, string> inAttr, out IDictionary<string, string> uiAttr, bool multi = false)
        {
            value = Util.InitAttributes(ai, value, svalue, prefix, cssClass, inputHtmlAttributes, inputDictHtmlAttributes, htmlAttributes, dictHtmlAttributes, fieldClass, out inAttr, out uiAttr, enabled, valueRenderer, multi);
            var name = ai.FullName();
            // The value input is always hidden unless a type attribute is set explicitly.
            inAttr.AddIfLacks("type", "hidden");
            if (autoUrl)
            {
                // The convention controller is filled in only when autoUrl is on. Load(false)
                // turns autoUrl off so no url is produced.
                controller = controller.DefaultController(name, conventionControllerNamePostfix);
            }
        }
        internal override string Render()
        {
            return MidRender().Render(syncScript);
        }
        public string[] GetParts()
        {
            return MidRender().GetParts();
        }
    }
}
