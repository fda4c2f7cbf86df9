/*
 * A generic base for fluent control builders. Each public setter stores a setting in an internal
 * field and returns the instance cast to THelper, so calls chain on the derived type. Subclasses
 * implement MidRender to assemble a Jb. Render, reached when the control is written to a view, and
 * GetParts both call MidRender, so every setting must be applied before output. InitAttributes is
 * meant for MidRender: it resolves the value, fills the input and wrapper attribute dictionaries
 * and settles the controller name.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;

namespace Omu.AwesomeMvc
{
    /// <summary>
    /// The self-referencing THelper constraint lets inherited setters return the concrete builder
    /// type.
    /// </summary>
    public abstract class AwesomeHelper<TModel, THelper> : AwesomeHelperBase, IAwesomeHelper<THelper>, IAwesomeHelperParent<THelper>, IPartRender<THelper> where THelper : AwesomeHelper<TModel, THelper>
    {
        internal string cssClass, prefix;
        internal object value;
        internal Func<object, string> valueRenderer;
        internal string svalue, parameterFunc, controller, area;
        internal object htmlAttributes, inputHtmlAttributes, tag;
        /// <summary>
        /// Parent links recorded by the Parent overloads through the AddParentByStr and AddParentSt
        /// extensions.
        /// </summary>
        internal IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        internal IDictionary<string, object> parameters = new Dictionary<string, object>();
        internal IDictionary<string, object> dictHtmlAttributes = new Dictionary<string, object>();
        internal IDictionary<string, object> inputDictHtmlAttributes = new Dictionary<string, object>();
        internal bool isEnabled = true, unobsValid = true;
        /// <summary>
        /// Passed to Jb.Render when the control renders.
        /// </summary>
        internal bool syncScript = false;

        internal AwesomeHelper(AweInfo aweInfo) : base(aweInfo) { }

        public AweInfo AweInfo
        {
            get { return ai; }
        }

        internal abstract Jb MidRender();

        public THelper SyncScript()
        {
            syncScript = true;
            return (THelper)this;
        }

        /// <summary>
        /// Set the tag which is either 'input', 'button', 'a', etc...
        /// </summary>
        /// <returns>self</returns>
        public THelper Tag(object o)
        {
            tag = o;
            return (THelper)this;
        }

        public THelper CssClass(string s)
        {
            cssClass = s;
            return (THelper)this;
        }

        /// <summary>
        /// A disabled field's value is not posted back; it renders disabled for client side use.
        /// </summary>
        public THelper Enabled(bool o)
        {
            isEnabled = o;
            return (THelper)this;
        }

        /// <summary>
        /// The object and dictionary attribute forms live in separate fields, so both can be set.
        /// Calling this overload with a single argument resets the input attributes to null.
        /// </summary>
        public THelper HtmlAttributes(object o, object oo = null)
        {
            htmlAttributes = o;
            inputHtmlAttributes = oo;
            return (THelper)this;
        }

        /// <summary>
        /// Replaces the default empty dictionaries, so passing null leaves the field null.
        /// </summary>
        public THelper HtmlAttributes(IDictionary<string, object> o, IDictionary<string, object> oo = null)
        {
            dictHtmlAttributes = o;
            inputDictHtmlAttributes = oo;
            return (THelper)this;
        }

        public virtual THelper Parent(string parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            ai.Html.AddParentByStr(parents, parentId, alias, loadOnChange, context);
            return (THelper)this;
        }

        public virtual THelper Parent<TReturn>(Expression<Func<TModel, TReturn>> parentId, string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            ai.Html.AddParentSt(parents, parentId, alias, loadOnChange, context);
            return (THelper)this;
        }

        public THelper ParameterFunc(string jsfunc)
        {
            parameterFunc = jsfunc;
            return (THelper)this;
        }

        public THelper Area(string o)
        {
            area = o;
            return (THelper)this;
        }

        public THelper Controller<TController>() where TController : Controller
        {
            // ProductsController becomes "Products".
            controller = typeof(TController).Name.RemoveSuffix("Controller");
            return (THelper)this;
        }

        public THelper Controller(string o)
        {
            controller = o;
            return (THelper)this;
        }

        public THelper Value(object o)
        {
            value = o;
            return (THelper)this;
        }

        public THelper ValueRenderer(Func<object, string> o)
        {
            valueRenderer = o;
            return (THelper)this;
        }

        public THelper UnobsValid(bool o)
        {
            unobsValid = o;
            return (THelper)this;
        }

        public THelper Svalue(string o)
        {
            svalue = o;
            return (THelper)this;
        }

        public THelper Prefix(string s)
        {
            prefix = s;
            return (THelper)this;
        }

        public THelper Parameter(string name, object val)
        {
            // Dictionary.Add throws when a parameter name is added twice.
            parameters.Add(name, val);
            return (THelper)this;
        }

        internal void InitAttributes(string conventionControllerNamePostfix, string fieldClass,
            out IDictionary<string, string> inAttr, out IDictionary<string, string> uiAttr, bool multi = false)
        {           
            // Util.InitAttributes returns the value to render, and it is stored back into value.
            value = Util.InitAttributes(ai, value, svalue, prefix, cssClass, inputHtmlAttributes, inputDictHtmlAttributes, htmlAttributes, dictHtmlAttributes,
                fieldClass, out inAttr, out uiAttr, isEnabled, valueRenderer, multi);
            var fullName = Util.FullName(ai);
            // type="hidden" is added only when no type attribute is present yet.
            inAttr.AddIfLacks("type", "hidden");
            // Whatever controller is set, including none, goes through DefaultController together
            // with the field's full name and the convention postfix.
            controller = controller.DefaultController(fullName, conventionControllerNamePostfix);            
        }

        internal override string Render()
        {
            // Each call builds a fresh Jb, so rendering the same helper twice repeats all of
            // MidRender.
            return MidRender().Render(syncScript);
        }
                
        public string[] GetParts()
        {
            // Also runs MidRender on its own instead of reusing an earlier render.
            return MidRender().GetParts();
        }
    }
}
