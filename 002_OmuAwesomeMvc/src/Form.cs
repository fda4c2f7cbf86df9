/*
 * Fluent builder for a form helper whose options are rendered as a JSON object. The constructor
 * seeds the private fields from Settings.Form and the confirm options from
 * Settings.Form.ConfirmOptions, then lets Settings.GetText override four confirm texts. The fluent
 * methods run after construction and override both, and Render serializes the final state through
 * Jb.
 */
using System;

namespace Omu.AwesomeMvc
{
    public class Form<T> : AwesomeHelperBase
    {
        private string success;
        private string beforeSubmit;
        private string formClass;
        private bool useAjax;
        private bool useFormData;
        private bool fillFormOnContent;
        private bool confirm;
        /// <summary>
        /// One options instance per form: ConfirmOptions edits it in place, and Render reads it for
        /// the popup object and the confirm texts.
        /// </summary>
        private readonly ConfirmOptions co=new ConfirmOptions();
        private string url;
        private object tag;

        public Form(AweInfo aweInfo)
            : base(aweInfo)
        {
            this.ReadSettings(typeof(Settings.Form));
            co.ReadSettingsTo(typeof(Settings.Form.ConfirmOptions));
            //augment Form.ConfirmOptions
            if (Settings.GetText == null) return;
            // Without a GetText callback the settings values stand. With one, Setv replaces a text
            // only when GetText returns non-null.
            var title = co.Title;
            var message = co.Message;
            var noText = co.NoText;
            var yesText = co.YesText;
            Setv(ref message, Settings.GetText("Form.ConfirmOptions", "Message"));
            Setv(ref title, Settings.GetText("Form.ConfirmOptions", "Title"));
            Setv(ref noText, Settings.GetText("Form.ConfirmOptions", "NoText"));
            Setv(ref yesText, Settings.GetText("Form.ConfirmOptions", "YesText"));
            co.Title = title;
            co.Message = message;
            co.NoText = noText;
            co.YesText = yesText;
        }

        private static void Setv(ref string s, string s1)
        {
            if (s1 != null) s = s1;
        }

        public Form<T> UseFormData(bool o = true)
        {
            useFormData = o;
            return this;
        }

        public Form<T> Confirm(bool o)
        {
            confirm = o;
            return this;
        }

        /// <summary>
        /// The action runs immediately on the shared options, so its changes override both the
        /// settings and the GetText values.
        /// </summary>
        public Form<T> ConfirmOptions(Action<ConfirmOptions> o)
        {
            o.Invoke(co);
            return this;
        }

        public Form<T> UseAjax(bool o)
        {
            useAjax = o;
            return this;
        }

        public Form<T> FillFormOnContent(bool o)
        {
            fillFormOnContent = o;
            return this;
        }


        public Form<T> FormClass(string o)
        {
            formClass = o;
            return this;
        }

        public Form<T> Success(string o)
        {
            success = o;
            return this;
        }

        public Form<T> BeforeSubmit(string o)
        {
            beforeSubmit = o;
            return this;
        }

        public Form<T> Url(string o)
        {
            url = o;
            return this;
        }

        public Form<T> Tag(object o)
        {
            tag = o;
            return this;
        }

        /// <summary>
        /// Builds the popup object (title, width, height, modal) first and embeds it under "p" of
        /// the form object.
        /// </summary>
        internal override string Render()
        {
            var popup = new Jb("")
                .Adds("t", co.Title)
                .AddInt("w", co.Width)
                .AddInt("h", co.Height)
                .AddBool("m", co.Modal);
            // "i" concatenates formClass with "awef"; a null formClass gives just "awef".
            return new Jb("form")
                .Add("p", popup.GetJsonObj())
                .Adds("i", formClass + "awef")
                .F("sf", success)
                .F("bf", beforeSubmit)
                .AddBool("ua", useAjax)
                .AddBool("ufd", useFormData)
                .Adds("cl", formClass)
                .AddBool("ff", fillFormOnContent)
                .Adds("yes", co.YesText)
                .Adds("pos", co.Position)
                .Adds("no", co.NoText)
                .AddBool("c", confirm)
                .Adds("ms", co.Message)
                .Adds("u", url)
                .Add("tag", tag.ToJson())
                .ToString();
        }
    }
}
