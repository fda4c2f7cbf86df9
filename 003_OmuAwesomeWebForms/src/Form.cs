/*
 * Builds the client settings for a form that can submit by ajax and can ask for confirmation.
 * Defaults come from global settings and may be replaced by localized confirm texts. Fluent
 * setters then change individual fields. Render serializes everything into a form JSON builder.
 */
namespace Omu.AwesomeWebForms
{
  using System;

  public class Form<T> : AwesomeHelperBase
  {
    private readonly ConfirmOptions co = new ConfirmOptions();
    private string success;
    private string beforeSubmit;
    private string formClass;
    private bool useAjax;
    private bool useFormData;
    private bool fillFormOnContent;
    private bool confirm;
    private string url;
    private object tag;

    public Form(AweInfo aweInfo) : base(aweInfo)
    {
      // Settings are read before localization, so GetText results, when non-null, take priority
      // over the configured confirm texts.
      this.ReadSettings(typeof(Settings.Form));
      Extensions.ReadSettingsTo(this.co, typeof(Settings.Form.ConfirmOptions));
      if (Settings.GetText != null)
      {
        var title = this.co.Title;
        var message = this.co.Message;
        var noText = this.co.NoText;
        var yesText = this.co.YesText;

        // Setv keeps the configured value whenever GetText returns null, so a missing translation
        // does not blank a text.
        Setv(ref message, Settings.GetText("Form.ConfirmOptions", "Message"));
        Setv(ref title, Settings.GetText("Form.ConfirmOptions", "Title"));
        Setv(ref noText, Settings.GetText("Form.ConfirmOptions", "NoText"));
        Setv(ref yesText, Settings.GetText("Form.ConfirmOptions", "YesText"));

        this.co.Title = title;
        this.co.Message = message;
        this.co.NoText = noText;
        this.co.YesText = yesText;
      }
    }

    private static void Setv(ref string s, string s1)
    {
      if (s1 != null) s = s1;
    }

    public Form<T> UseFormData(bool o = true)
    {
      this.useFormData = o;
      return this;
    }

    public Form<T> Confirm(bool o)
    {
      this.confirm = o;
      return this;
    }

    /// <summary>
    /// The action edits the same ConfirmOptions instance that Render reads, and it runs after the
    /// constructor has applied defaults and translations.
    /// </summary>
    public Form<T> ConfirmOptions(Action<ConfirmOptions> o)
    {
      o(this.co);
      return this;
    }

    public Form<T> UseAjax(bool o)
    {
      this.useAjax = o;
      return this;
    }

    public Form<T> FillFormOnContent(bool o)
    {
      this.fillFormOnContent = o;
      return this;
    }

    public Form<T> FormClass(string o)
    {
      this.formClass = o;
      return this;
    }

    public Form<T> Success(string o)
    {
      this.success = o;
      return this;
    }

    public Form<T> BeforeSubmit(string o)
    {
      this.beforeSubmit = o;
      return this;
    }

    public Form<T> Url(string o)
    {
      this.url = o;
      return this;
    }

    public Form<T> Tag(object o)
    {
      this.tag = o;
      return this;
    }

    internal override string Render()
    {
      // Title, width, height and modal go into a nested object under p. The texts, position and
      // button labels sit at the top level of the form object.
      var jbOpt = new Jb("")
        .Adds("title", this.co.Title)
        .AddInt("width", this.co.Width)
        .AddInt("height", this.co.Height)
        .AddBool("modal", this.co.Modal);

      var jb = new Jb("form")
        .Add("p", jbOpt.GetJsonObj())
        .F("sf", this.success)
        .F("bf", this.beforeSubmit)
        .AddBool("ua", this.useAjax)
        .AddBool("ufd", this.useFormData)
        .Adds("cl", this.formClass)
        .AddBool("ff", this.fillFormOnContent)
        .Adds("yes", this.co.YesText)
        .Adds("pos", this.co.Position)
        .Adds("no", this.co.NoText)
        .AddBool("c", this.confirm)
        .Adds("ms", this.co.Message)
        .Add("tag", this.tag.ToJson());

      // The id appends awef to the form class, so edit gives editawef. A null class gives just
      // awef, because C# string concatenation treats null as empty.
      Util.AddCommon(new ComPrms(jb) { id = this.formClass + "awef", url = this.url });

      return jb.ToString();
    }
  }
}
