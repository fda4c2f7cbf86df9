/*
 * Fluent extension methods that fill settings on option objects and return the same instance, so
 * calls can be chained. List settings are created on first use and then appended to, so repeated
 * calls add up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Omu.AwesomeMvc;



namespace Omu.Awem.Helpers
{
    public static class OptExtensions {                
        /// <summary>
        /// Replaces any earlier Favs setting rather than merging with it.
        /// </summary>
        public static DropdownListOpt Favs(this DropdownListOpt opt, int count = 3, object[] values = null, object[] frozen = null) {
            opt.Favs = new FavOpt {
                Count = count,
                Values = values,
                Frozen = frozen,
            };
            return opt;
        }
		
        public static T Parent<T>(this T opt, string id, string alias = "parent", bool loadOnChange = true, bool context = true) where T : IParentParamOpt {
            if(opt.Parents == null) opt.Parents = new List<ParentOpt>();
            opt.Parents.Add(new ParentOpt {
                Id = id,
                Alias = alias,
                LoadOnChange = loadOnChange,
			    Context = context
            });
            return opt;
		}

        public static T Button<T>(this T opt, string text, string action) where T : PopupBaseOpt {
            // Existing buttons are copied into a new list before adding, so Buttons may start
            // null; each call adds one more button.
            var cfg = (opt.Buttons ?? Enumerable.Empty<PopupButtonOpt>()).ToList();
			cfg.Add(new PopupButtonOpt() {
                Text = text,
                Action = action
            });
			opt.Buttons = cfg;
            return opt;
        }

		public static T ParentInl<T>(this T opt, string id, string alias = "parent", bool loadOnChange = true) where T : IParentParamOpt {
            // Prefixes the literal "#Prefix", so "Country" becomes "#PrefixCountry", and context
            // keeps its default of true.
            Parent(opt, "#Prefix" + id, alias, loadOnChange);
            return opt;
		}

		public static T Parameter<T>(this T opt, string name, object value) where T : IParentParamOpt
        {
			if (opt.Parameters == null) opt.Parameters = new List<ParameterOpt>();
			opt.Parameters.Add(new ParameterOpt
			{
				Name = name,
				Value = value
			});
            return opt;
		}


        public static T RemoteSearch<T>(this T opt, string url, string key = null, bool noCache = false) where T : DropdownOpt {
            // Overwrites any earlier search function with the client function aweUtils.osearch.
            opt.SearchFunc = new SearchFuncOpt { Name = "aweUtils.osearch", Url = url, Key = key, NoCache = noCache };
            return opt;
        }

        public static TextBoxOpt FltInstant(this TextBoxOpt opt) {
            // Appends the class after a space, so null gives " o-instch" and "big" gives "big
            // o-instch"; calling it twice adds the class twice.
            opt.CssClass = (opt.CssClass ?? string.Empty) + " o-instch";
            return opt;
        }

    }
} 
