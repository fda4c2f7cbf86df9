/*
 * Fluent builder for an initial call: Url, Parameter, ParameterFunc, Parent and Success each store
 * a value and return this, so the calls chain. Render writes an "ic" call whose settings include
 * the element id (Prop plus "-aweic"), the URL, the parent data and the parameters. It wraps that
 * in a hidden div with the same id, and the div's content is the script tag produced by
 * Jb.ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Omu.AwesomeMvc
{
    public class InitCall<TModel> : AwesomeHelperBase,
                                    IAwesomeHelperParent<InitCall<TModel>>
    {
        internal string url;
        internal string success;
        internal string parameterFunc;

        internal IList<Tuple<string, string, bool>> parents =
            new List<Tuple<string, string, bool>>();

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
            // Parameters are stored with Dictionary.Add, so adding the same name twice throws
            // ArgumentException.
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

        public virtual InitCall<TModel> Parent<TReturn>(Expression<Func<TModel, TReturn>> parentId, string alias = "parent", bool loadOnChange = true,
                                                        bool context = true)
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
            // The URL is quoted and JS-encoded. The parameter function and success handler are
            // inserted unquoted as JavaScript and are left out when empty.
            var jb = new Jb("ic").Adds("i", ai.Prop + "-aweic").Adds("u", url).Add("data", Util.ToData(parents)).Add("pars", Util.ToParams(parameters)).F("parf", parameterFunc).F("sf", success);
            return string.Format("<div id=\"{1}-aweic\" style=\"display:none;\">{0}</div>", jb, ai.Prop);
        }
    }
}
