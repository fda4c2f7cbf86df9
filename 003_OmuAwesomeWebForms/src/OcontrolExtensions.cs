/*
 * Extension methods that turn an Ocon control into a specific helper. Each one wraps the control
 * in a fresh AweInfo, builds the helper, points the control's Renderer at that helper's ToString
 * and returns the helper so the caller can keep configuring it. Renderer holds a delegate rather
 * than a finished string, so settings applied after the call still appear when the control
 * renders. Calling a second extension on the same control replaces the Renderer, so only the last
 * helper is rendered.
 */
namespace Omu.AwesomeWebForms
{
    public static class OcontrolExtensions
    {
        /// <summary>
        /// Every generic helper here uses object as its model type, because an Ocon carries no
        /// typed model.
        /// </summary>
        public static Grid<object> Grid(this Ocon control)
        {
            // Each call creates its own AweInfo holding just this control, so helpers made for
            // different controls share no AweInfo.
            var aweInfo = new AweInfo { Control = control };
            var grid = new Grid<object>(aweInfo);
            control.Renderer = grid.ToString;
            return grid;
        }

        public static AjaxCheckboxList<object> AjaxCheckboxList(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var checkboxList = new AjaxCheckboxList<object>(aweInfo);
            control.Renderer = checkboxList.ToString;
            return checkboxList;
        }

        public static AjaxRadioList<object> AjaxRadioList(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var radioList = new AjaxRadioList<object>(aweInfo);
            control.Renderer = radioList.ToString;
            return radioList;
        }

        public static AjaxDropdown<object> AjaxDropdown(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var dropDownList = new AjaxDropdown<object>(aweInfo);
            control.Renderer = dropDownList.ToString;
            return dropDownList;
        }

        public static Autocomplete<object> Autocomplete(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var autocomplete = new Autocomplete<object>(aweInfo);
            control.Renderer = autocomplete.ToString;
            return autocomplete;
        }

        public static Lookup<object> Lookup(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var lookup = new Lookup<object>(aweInfo);
            control.Renderer = lookup.ToString;
            return lookup;
        }

        public static MultiLookup<object> MultiLookup(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var multiLookup = new MultiLookup<object>(aweInfo);
            control.Renderer = multiLookup.ToString;
            return multiLookup;
        }

        public static AjaxList<object> AjaxList(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var ajaxList = new AjaxList<object>(aweInfo);
            control.Renderer = ajaxList.ToString;
            return ajaxList;
        }

        public static DatePicker<object> DatePicker(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var datePicker = new DatePicker<object>(aweInfo);
            control.Renderer = datePicker.ToString;
            return datePicker;
        }

        public static TimePicker<object> TimePicker(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var timePicker = new TimePicker<object>(aweInfo);
            control.Renderer = timePicker.ToString;
            return timePicker;
        }

        /// <summary>
        /// Button, CheckBox, TextBox and Pager are not generic, so no model type is given for them.
        /// </summary>
        public static Button Button(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var button = new Button(aweInfo);
            control.Renderer = button.ToString;
            return button;
        }

        public static CheckBox CheckBox(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var checkBox = new CheckBox(aweInfo);
            control.Renderer = checkBox.ToString;
            return checkBox;
        }

        public static TextBox TextBox(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var textBox = new TextBox(aweInfo);
            control.Renderer = textBox.ToString;
            return textBox;
        }

        /// <summary>
        /// The popup builders returned here render a div whose id comes from the popup's Name, so
        /// set a distinct Name when a page holds more than one popup.
        /// </summary>
        public static InitPopup<object> InitPopup(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var popup = new InitPopup<object>(aweInfo);
            control.Renderer = popup.ToString;
            return popup;
        }

        public static InitPopupForm<object> InitPopupForm(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var popup = new InitPopupForm<object>(aweInfo);
            control.Renderer = popup.ToString;
            return popup;
        }

        /// <summary>
        /// Page and Count must be set on the returned pager before the page renders. With neither
        /// set, pageCount is 0, and the pager renders an empty div with no buttons.
        /// </summary>
        public static Pager Pager(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var pager = new Pager(aweInfo);
            control.Renderer = pager.ToString;
            return pager;
        }

        public static Tabs<object> Tabs(this Ocon control)
        {
            var aweInfo = new AweInfo { Control = control };
            var tabs = new Tabs<object>(aweInfo);
            control.Renderer = tabs.ToString;
            return tabs;
        }

        /// <summary>
        /// Unlike the other methods, this builds no helper and returns nothing; the Renderer is
        /// pointed directly at Autil.GetAbout.
        /// </summary>
        public static void About(this Ocon control, string name)
        {
            control.Renderer = Autil.GetAbout;
        }
    }
}
