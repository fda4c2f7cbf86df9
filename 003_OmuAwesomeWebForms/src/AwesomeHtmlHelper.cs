/*
 * Gives views one entry object, AwesomeHtmlHelper, that wraps whichever rendering context is at
 * hand: a typed MVC HtmlHelper, an untyped HtmlHelper, or a Web Forms Page. The extension methods
 * each return a control builder. Most of them pass that builder an AweInfo snapshot made by one of
 * three private factories. One takes the context only, one adds a property name, and one adds the
 * metadata and property text derived from a lambda. The returned builders are then configured
 * fluently before they render.
 */
namespace Omu.AwesomeWebForms
{
  using System;
  using System.Linq.Expressions;
  using System.Web;
  using System.Web.Mvc;
  using System.Web.UI;

  /// <summary>
  /// Each one-argument constructor sets exactly one of the three context properties and leaves the
  /// other two null. The parameterless constructor leaves all of them null, so they must be
  /// assigned through the setters.
  /// </summary>
  public class AwesomeHtmlHelper<TModel>
  {
    public AwesomeHtmlHelper()
    {
    }

    public AwesomeHtmlHelper(HtmlHelper<TModel> html)
    {
      this.Html = html;
    }

    /// <summary>
    /// Overload resolution picks this constructor for an untyped HtmlHelper argument. A
    /// HtmlHelper&lt;TModel&gt; argument binds to the more specific constructor above instead.
    /// </summary>
    public AwesomeHtmlHelper(System.Web.Mvc.HtmlHelper html)
    {
      this.HtmlNg = html;
    }

    public AwesomeHtmlHelper(Page page)
    {
      this.Page = page;
    }

    public HtmlHelper<TModel> Html { get; set; }

    public Page Page { get; set; }

    public System.Web.Mvc.HtmlHelper HtmlNg { get; set; }
  }

  public static class AwesomeHtmlHelperExtensions
  {
    /// <summary>
    /// Html prefers the typed helper and falls back to the untyped one; HtmlHelper&lt;TModel&gt;
    /// derives from HtmlHelper, so either fits the same field. Page is copied as is, so a helper
    /// built from a Page alone yields a null Html.
    /// </summary>
    private static AweInfo AweInfo<T>(AwesomeHtmlHelper<T> a)
    {
      return new AweInfo() { Html = a.Html ?? a.HtmlNg, Page = a.Page };
    }

    private static AweInfo AweInfo<T>(AwesomeHtmlHelper<T> a, string prop)
    {
      return new AweInfo() { Html = a.Html ?? a.HtmlNg, Prop = prop, Page = a.Page };
    }

    /// <summary>
    /// Unlike the other two factories, this one reads model metadata and derives Prop from the
    /// lambda through the helper, instead of taking a caller-supplied string.
    /// </summary>
    private static AweInfo AweInfo<T, TReturn>(AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new AweInfo()
      {
        Html = a.Html ?? a.HtmlNg,
        Metadata = a.GetMetadata(expression),
        Prop = expression.GetExpressionText(a.Html),
        Page = a.Page
      };
    }

    /// <summary>
    /// About and InitAwe ignore the helper entirely. They wrap static output as HtmlString so that
    /// the view writes it without encoding.
    /// </summary>
    public static IHtmlString About<T>(this AwesomeHtmlHelper<T> ahtml)
    {
      return new HtmlString(Autil.GetAbout());
    }

    public static IHtmlString InitAwe<T>(this AwesomeHtmlHelper<T> ahtml)
    {
      return new HtmlString(InitHelper.Render());
    }

    /// <summary>
    /// Reads only the typed Html property, not HtmlNg or Page.
    /// </summary>
    public static IHtmlString GetContextPrefix<T>(this AwesomeHtmlHelper<T> ahtml)
    {
      return new HtmlString(AweUtil.GetContextPrefix(ahtml.Html));
    }

    public static string GetControlId<T>(this AwesomeHtmlHelper<T> ahtml)
    {
      return Autil.GetControlId(ahtml);
    }

    /// <summary>
    /// The prefix is optional, and null is passed to AweContext unchanged.
    /// </summary>
    public static AweContext<T> BeginContext<T>(this AwesomeHtmlHelper<T> ahtml, string prefix = null)
    {
      return new AweContext<T>(ahtml, prefix);
    }

    /// <summary>
    /// Takes only the name and builds no AweInfo, so none of the helper's context reaches the
    /// popup.
    /// </summary>
    public static OpenPopup OpenPopup<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new OpenPopup(name);
    }

    public static Tabs<T> Tabs<T>(this AwesomeHtmlHelper<T> a)
    {
      return new Tabs<T>(AweInfo(a));
    }

    public static Grid<T> Grid<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new Grid<T>(AweInfo(a, name));
    }

    public static TextBox TextBox<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new TextBox(AweInfo(a, name));
    }

    public static Button Button<T>(this AwesomeHtmlHelper<T> a)
    {
      return new Button(AweInfo(a));
    }

    /// <summary>
    /// The For variants take a lambda and the plain variants take a name string. Both build the
    /// same control type and differ only in which AweInfo factory fills it.
    /// </summary>
    public static TextBox TextBoxFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new TextBox(AweInfo(a, expression));
    }

    public static CheckBox CheckBox<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new CheckBox(AweInfo(a, name));
    }

    public static CheckBox CheckBoxFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new CheckBox(AweInfo(a, expression));
    }

    public static AjaxRadioList<T> AjaxRadioListFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new AjaxRadioList<T>(AweInfo(a, expression));
    }

    public static AjaxRadioList<T> AjaxRadioList<T>(this AwesomeHtmlHelper<T> a, string prop)
    {
      return new AjaxRadioList<T>(AweInfo(a, prop));
    }

    /// <summary>
    /// Passing a TimePickerOpt selects this overload, which returns a TimePicker2, while the string
    /// and lambda overloads return TimePicker&lt;T&gt;. The option object is assigned through an
    /// initializer after construction.
    /// </summary>
    public static TimePicker2 TimePicker<T>(this AwesomeHtmlHelper<T> a, TimePickerOpt opt)
    {
      return new TimePicker2(AweInfo(a))
                 {
                   Opt = opt
                 };
    }

    public static ActivePanel ActivePanel<T>(this AwesomeHtmlHelper<T> a, ActivePanelOpt opt)
    {
      return new ActivePanel(AweInfo(a)) { Opt = opt };
    }

    public static AjaxCheckboxList<T> AjaxCheckboxListFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new AjaxCheckboxList<T>(AweInfo(a, expression));
    }

    public static AjaxCheckboxList<T> AjaxCheckboxList<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new AjaxCheckboxList<T>(AweInfo(a, name));
    }

    public static AjaxDropdown<T> AjaxDropdownFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new AjaxDropdown<T>(AweInfo(a, expression));
    }

    public static AjaxDropdown<T> AjaxDropdown<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new AjaxDropdown<T>(AweInfo(a, name));
    }

    public static Lookup<T> LookupFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new Lookup<T>(AweInfo(a, expression));
    }

    public static Lookup<T> Lookup<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new Lookup<T>(AweInfo(a, name));
    }

    public static MultiLookup<T> MultiLookupFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new MultiLookup<T>(AweInfo(a, expression));
    }

    public static MultiLookup<T> MultiLookup<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new MultiLookup<T>(AweInfo(a, name));
    }

    public static AjaxList<T> AjaxList<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new AjaxList<T>(AweInfo(a, name));
    }

    public static DatePicker<T> DatePickerFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new DatePicker<T>(AweInfo(a, expression));
    }

    public static DatePicker<T> DatePicker<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new DatePicker<T>(AweInfo(a, name));
    }

    public static TimePicker<T> TimePicker<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new TimePicker<T>(AweInfo(a, name));
    }

    public static TimePicker<T> TimePickerFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new TimePicker<T>(AweInfo(a, expression));
    }

    public static Autocomplete<T> AutocompleteFor<T, TReturn>(this AwesomeHtmlHelper<T> a, Expression<Func<T, TReturn>> expression)
    {
      return new Autocomplete<T>(AweInfo(a, expression));
    }

    public static Autocomplete<T> Autocomplete<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new Autocomplete<T>(AweInfo(a, name));
    }

    public static InitCall<T> InitCall<T>(this AwesomeHtmlHelper<T> a, string name)
    {
      return new InitCall<T>(AweInfo(a, name));
    }

    public static Form<T> Form<T>(this AwesomeHtmlHelper<T> a)
    {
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
