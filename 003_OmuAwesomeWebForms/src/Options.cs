/*
 * Plain option classes for dropdown-style editors. DropdownOpt holds the shared settings and is
 * extended by MultiselectOpt, MulticheckOpt, ComboboxOpt and DropdownListOpt. RadioButtonListOpt
 * and CheckBoxListOpt form a separate branch off DataEditorOpt. SearchFuncOpt, ParameterOpt,
 * ParentOpt and FavOpt are small holders used as property types, here and in LookupBaseOpt. No
 * class here contains logic; nullable properties let null stand for "not set", as distinct from
 * false or zero.
 */
namespace Omu.AwesomeWebForms
{
    public class DropdownOpt : DataEditorOpt, IClearBtnOpt
    {
        public string Caption { get; set; }

        public string CaptionFunc { get; set; }

        public string ItemFunc { get; set; }

        public bool? ClearBtn { get; set; }

        public SearchFuncOpt SearchFunc { get; set; }

        public bool Submenu { get; set; }

        public bool CollapseNodes { get; set; }
        public bool NoSelectClose { get; set; }
        public int PopupMinWidth { get; set; }
        public int PopupMaxWidth { get; set; }
        /// <summary>
        /// PopupMaxHeight is nullable, while PopupMinWidth and PopupMaxWidth are plain ints that
        /// default to 0.
        /// </summary>
        public int? PopupMaxHeight { get; set; }
        public bool NoAutoFocus { get; set; }
        public string FilterFunc { get; set; }
    }

    public class MultiselectOpt : DropdownOpt
    {
        public bool Combo { get; set; }

        public bool? ComboGenKey { get; set; }
    }

    public class MulticheckOpt : DropdownOpt
    {
        public string InLabel { get; set; }
    }

    public class ComboboxOpt : DropdownOpt
    {
        public bool UseContentValue { get; set; }
        public bool SelectOnFocus { get; set; }

        public bool? ShowComboItem { get; set; }

        public bool OpenOnClickFocus { get; set; }
    }

    public class RadioButtonListOpt : DataEditorOpt
    {
        public string ItemFunc { get; set; }
    }

    public class CheckBoxListOpt : RadioButtonListOpt
    {
        public bool SelectAll { get; set; }
    }

    public class DropdownListOpt : DropdownOpt
    {
        /// <summary>
        /// Favs is of type FavOpt, declared below.
        /// </summary>
        public FavOpt Favs { get; set; }

        public string InLabel { get; set; }

        public bool OpenOnHover { get; set; }
        public bool? AutoSearch { get; set; }
    }

    public class SearchFuncOpt
    {
        public string Url { get; set; }

        public string Name { get; set; }

        public string Key { get; set; }

        public bool NoCache { get; set; }
    }

    public class ParameterOpt
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ParentOpt
    {
        public string Id { get; set; }

        public string Alias { get; set; }

        /// <summary>
        /// LoadOnChange and Context are nullable, so a ParentOpt can leave them unset; the fluent
        /// Parent methods instead take plain bools with defaults.
        /// </summary>
        public bool? LoadOnChange { get; set; }

        public bool? Context { get; set; }
    }

    public class FavOpt
    {
        public int Count { get; set; }

        public object[] Values { get; set; }

        public object[] Frozen { get; set; }
    }
}
