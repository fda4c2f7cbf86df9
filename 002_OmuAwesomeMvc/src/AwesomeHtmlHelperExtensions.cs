/*
 * Extension methods on AwesomeHtmlHelper<T> that start each view helper. Each builds an AweInfo
 * through Autil in one of three ways (from the helper alone, with a property name, or with a model
 * expression) and passes it to the new helper's constructor. The helper is returned so options can
 * be chained on it. The "For" methods take an expression; the matching plain methods take a name
 * string.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Omu.AwesomeMvc
{
    public static class AwesomeHtmlHelperExtensions {
        /// <summary>
        /// Used by helpers that are not tied to a model property, such as Tabs, Button, Form, the
        /// popup initializers and Pager.
        /// </summary>
        private static AweInfo AweInfo<T>(AwesomeHtmlHelper<T> a) {
            return Autil.AweInfo(a);
        }

        /// <summary>
        /// Used by the name-string variants; the string is handed to Autil as given.
        /// </summary>
        private static AweInfo AweInfo<T>(AwesomeHtmlHelper<T> a, string prop) {
            return Autil.AweInfo(a, prop);
        }

        /// <summary>
        /// Used by the "For" variants, which pass the model expression to Autil instead of a
        /// string.
        /// </summary>
        private static AweInfo AweInfo<T, TReturn>(AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return Autil.AweInfo(a, expression);
        }

        /// <summary>
        /// The text from Autil.GetAbout is wrapped in HtmlString, so it is written out without
        /// encoding.
        /// </summary>
        public static IHtmlContent About<T>(this AwesomeHtmlHelper<T> ahtml) {
            return new HtmlString(Autil.GetAbout());
        }

        /// <summary>
        /// Exposes AweUtil.GetContextPrefix to views as HtmlString. A missing prefix writes
        /// nothing, because that method returns an empty string.
        /// </summary>
        public static IHtmlContent GetContextPrefix<T>(this AwesomeHtmlHelper<T> ahtml) {
            return new HtmlString(AweUtil.GetContextPrefix(ahtml.Html));
        }

        /// <summary>
        /// Gives the id straight from Autil.GetControlId and builds no helper.
        /// </summary>
        public static string GetControlId<T>(this AwesomeHtmlHelper<T> ahtml) {
            return Autil.GetControlId(ahtml);
        }

        /// <summary>
        /// The prefix defaults to null, and the AweContext constructor receives it with the helper
        /// itself rather than an AweInfo.
        /// </summary>
        public static AweContext<T> BeginContext<T>(this AwesomeHtmlHelper<T> ahtml, string prefix = null) {
            return new AweContext<T>(ahtml, prefix);
        }

        /// <summary>
        /// Builds the popup opener from the name alone; the helper argument is not used.
        /// Button.OnClick accepts the result and uses its ToString.
        /// </summary>
        public static OpenPopup OpenPopup<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new OpenPopup(name);
        }

        public static Tabs<T> Tabs<T>(this AwesomeHtmlHelper<T> a) {
            return new Tabs<T>(AweInfo(a));
        }

        /// <summary>
        /// Grid and AjaxList are created only from a name; no expression overload is declared for
        /// them.
        /// </summary>
        public static Grid<T> Grid<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new Grid<T>(AweInfo(a, name));
        }

        /// <summary>
        /// TextBox, CheckBox, Button and Pager have no model type parameter, although the extension
        /// is still generic in T.
        /// </summary>
        public static TextBox TextBox<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new TextBox(AweInfo(a, name));
        }

        public static Button Button<T>(this AwesomeHtmlHelper<T> a) {
            return new Button(AweInfo(a));
        }

        public static TextBox TextBoxFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new TextBox(AweInfo(a, expression));
        }

        public static CheckBox CheckBox<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new CheckBox(AweInfo(a, name));
        }

        public static CheckBox CheckBoxFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new CheckBox(AweInfo(a, expression));
        }

        public static AjaxRadioList<T> AjaxRadioListFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new AjaxRadioList<T>(AweInfo(a, expression));
        }

        /// <summary>
        /// The string here is the property name; it is passed on like the name argument of the
        /// other methods.
        /// </summary>
        public static AjaxRadioList<T> AjaxRadioList<T>(this AwesomeHtmlHelper<T> a, string prop) {
            return new AjaxRadioList<T>(AweInfo(a, prop));
        }

        public static AjaxCheckboxList<T> AjaxCheckboxListFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new AjaxCheckboxList<T>(AweInfo(a, expression));
        }

        public static AjaxCheckboxList<T> AjaxCheckboxList<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new AjaxCheckboxList<T>(AweInfo(a, name));
        }

        public static AjaxDropdown<T> AjaxDropdownFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new AjaxDropdown<T>(AweInfo(a, expression));
        }

        public static AjaxDropdown<T> AjaxDropdown<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new AjaxDropdown<T>(AweInfo(a, name));
        }

        public static Lookup<T> LookupFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new Lookup<T>(AweInfo(a, expression));
        }

        public static Lookup<T> Lookup<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new Lookup<T>(AweInfo(a, name));
        }

        public static MultiLookup<T> MultiLookupFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new MultiLookup<T>(AweInfo(a, expression));
        }

        public static MultiLookup<T> MultiLookup<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new MultiLookup<T>(AweInfo(a, name));
        }

        public static AjaxList<T> AjaxList<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new AjaxList<T>(AweInfo(a, name));
        }

        public static DatePicker<T> DatePickerFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new DatePicker<T>(AweInfo(a, expression));
        }

        public static DatePicker<T> DatePicker<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new DatePicker<T>(AweInfo(a, name));
        }

        public static TimePicker<T> TimePicker<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new TimePicker<T>(AweInfo(a, name));
        }

        public static TimePicker<T> TimePickerFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression) {
            return new TimePicker<T>(AweInfo(a, expression));
        }

        public static Autocomplete<T> AutocompleteFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
        {
            return new Autocomplete<T>(AweInfo(a, expression));
        }

        public static Autocomplete<T> Autocomplete<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new Autocomplete<T>(AweInfo(a, name));
        }

        public static InitCall<T> InitCall<T>(this AwesomeHtmlHelper<T> a, string name) {
            return new InitCall<T>(AweInfo(a, name));
        }

        /// <summary>
        /// Form and both popup initializers take no name, so their AweInfo holds only the helper's
        /// context.
        /// </summary>
        public static Form<T> Form<T>(this AwesomeHtmlHelper<T> a) {
            return new Form<T>(AweInfo(a));
        }

        public static InitPopup<TModel> InitPopup<TModel>(this AwesomeHtmlHelper<TModel> a)
        {
            return new InitPopup<TModel>(AweInfo(a));
        }

        public static InitPopupForm<TModel> InitPopupForm<TModel>(this AwesomeHtmlHelper<TModel> a)
        {
            return new InitPopupForm<TModel>(AweInfo(a));
        }

        public static Pager Pager<T>(this AwesomeHtmlHelper<T> a)
        {
            return new Pager(AweInfo(a));
        }
    }
}
