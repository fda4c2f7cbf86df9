/*
 * Shared option set for lookup and multi-lookup editors. It holds parent bindings, extra
 * parameters and a parameter function, URLs for the popup, the search form and the search, and
 * settings for the popup's look and behaviour. The nullable bool and int properties let null mean
 * "not given", unlike the plain bools, which default to false.
 */
using System.Collections.Generic;

namespace Omu.AwesomeWebForms
{
    public abstract class LookupBaseOpt : EditorOpt, IParentParamOpt
    {
        public string ParameterFunc { get; set; }

        public List<ParentOpt> Parents { get; set; }

        public List<ParameterOpt> Parameters { get; set; }

        public string Controller { get; set; }

        public string PopupUrl { get; set; }

        public string SearchFormUrl { get; set; }

        public string SearchUrl { get; set; }

        public bool? Modal { get; set; }

        public bool? Dropdown { get; set; }

        public bool? OutClickClose { get; set; }

        public bool? ShowHeader { get; set; }

        public bool Fullscreen { get; set; }

        public string Title { get; set; }

        public int? Height { get; set; }

        public int? Width { get; set; }

        public int? MaxWidth { get; set; }

        public string PopupClass { get; set; }

        public bool ClearButton { get; set; }

        public bool HightlightChange { get; set; }

        public bool CustomSearch { get; set; }
    }
}
