/*
 * Fluent builder that collects a URL, fixed parameters, a client-side parameter function, parent
 * bindings and a success function name, then renders them as a hidden div holding a Jb payload.
 * Each setter only stores its value and returns the same instance, so calls chain and nothing is
 * emitted until Render runs. Setter order does not matter, but Parameter adds to a Dictionary and
 * so rejects a repeated name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Omu.AwesomeWebForms
{
    public class InitCall<TModel> : AwesomeHelperBase, IAwesomeHelperParent<InitCall<TModel>>
    {
        internal string url;
        internal string success;
        internal string parameterFunc;
        internal IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        internal IDictionary<string, object> parameters = new Dictionary<string, object>();

        public InitCall(AweInfo aweInfo) : base(aweInfo)
        {
        }

        public InitCall<TModel> Url(string o)
        {
            url = o;
            return this;
        }

        public InitCall<TModel> Parameter(string name, object value)
        {
            // Dictionary.Add throws ArgumentException when the same name is added twice.
            parameters.Add(name, value);
            return this;
        }

        public InitCall<TModel> ParameterFunc(string jsfunc)
        {
            parameterFunc = jsfunc;
            return this;
        }

        public virtual InitCall<TModel> Parent(string parentId, string alias = "parent", bool loadOnChange = true,
            bool context = true)
        {
            Util.AddParentByStr(ai.Html, parents, parentId, alias, loadOnChange, context);
            return this;
        }

        public virtual InitCall<TModel> Parent<TReturn>(Expression<Func<TModel, TReturn>> parentId,
            string alias = "parent", bool loadOnChange = true, bool context = true)
        {
            Util.AddParentSt(ai.Html, parents, parentId, alias, loadOnChange, context);
            return this;
        }

        public InitCall<TModel> Success(string o)
        {
            success = o;
            return this;
        }

        internal override string Render()
        {
            var jb = new Jb("ic").F("sf", success);
            Util.AddCommon(new ComPrms(jb)
            {
                id = ai.Prop + "-aweic", url = url, parents = parents, parameters = parameters, parameterFunc = parameterFunc
            });
            // The div id is the property name plus "-aweic", the same id passed to AddCommon
            // above, so both point at this element.
            return string.Format(@"<div id=""{1}-aweic"" {2}>{0}</div>", jb, ai.Prop, Util.HiddenAttrOrClassHid());
        }
    }
}
