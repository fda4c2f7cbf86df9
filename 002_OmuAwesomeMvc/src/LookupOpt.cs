/*
 * Options for single and multiple lookups, which share LookupBaseOpt: parent and parameter links,
 * a controller, endpoint urls and popup layout. The base is abstract, so only its subclasses can
 * be created. LookupOpt adds GetItemUrl and MultiLookupOpt adds GetItemsUrl.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public abstract class LookupBaseOpt: EditorOpt, IParentParamOpt
    {
        public string ParameterFunc { get; set; }
        public List<ParentOpt> Parents { get; set; }
        public List<ParameterOpt> Parameters { get; set; }

        public string Controller { get; set; }
        public string PopupUrl { get; set; }
        public string SearchFormUrl { get; set; }
        public string SearchUrl { get; set; }
        /// <summary>
        /// Modal, Dropdown and OutClickClose are nullable here, while PopupBaseOpt declares them as
        /// plain bools.
        /// </summary>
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

    public class MultiLookupOpt : LookupBaseOpt
    {
        public string GetItemsUrl { get; set; }
    }

    public class LookupOpt : LookupBaseOpt
    {
        public string GetItemUrl { get; set; }
    }
}
