/*
 * A popup helper for forms. It adds the ok and cancel texts, success handling and button flags to
 * the PopupBase settings, and marks the object with type "pf". Defaults come from
 * Settings.PopupForm, then from any non-null GetText strings for the title and button texts.
 */
namespace Omu.AwesomeMvc
{
    public abstract class PopupFormActionBase<TModel, TH> : PopupBase<TModel, TH> where TH : PopupFormActionBase<TModel, TH>
    {
        internal string success;
        internal bool refreshOnSuccess;
        internal string okText;
        internal string cancelText;
        /// <summary>
        /// Closing on success and the default buttons stay on unless they are turned off.
        /// </summary>
        internal bool closeOnSuccess = true;
        internal bool useDefaultButtons = true;
        internal bool useFormData = false;

        protected PopupFormActionBase(AweInfo aweInfo) : base(aweInfo)
        {
            Extensions.ReadSettings(this, typeof(Settings.PopupForm));
            // The settings are read first so that localized strings can replace them.
            if (Settings.GetText != null)
            {
                Setv(ref title, Settings.GetText("PopupForm", "Title"));
                Setv(ref okText, Settings.GetText("PopupForm", "OkText"));
                Setv(ref cancelText, Settings.GetText("PopupForm", "CancelText"));
            }
        }

        /// <summary>
        /// Assigns only a non-null replacement, so a null from GetText keeps the earlier value.
        /// </summary>
        private static void Setv(ref string s, string s1)
        {
            if (s1 != null) s = s1;
        }

        public TH UseFormData(bool o = true)
        {
            useFormData = o;
            return (TH)this;
        }

        public TH UseDefaultButtons(bool o)
        {
            useDefaultButtons = o;
            return (TH)this;
        }

        public TH CloseOnSuccess(bool o)
        {
            closeOnSuccess = o;
            return (TH)this;
        }

        public TH CancelText(string o)
        {
            cancelText = o;
            return (TH)this;
        }

        public TH OkText(string o)
        {
            okText = o;
            return (TH)this;
        }

        public TH Success(string o)
        {
            success = o;
            return (TH) this;
        }

        public TH RefreshOnSuccess(bool o)
        {
            refreshOnSuccess = o;
            return (TH)this;
        }

        /// <summary>
        /// Extends the base settings. Success is added through F like the other script callbacks,
        /// and the flags are sent as rs, cs, udb and ufd.
        /// </summary>
        internal override Jb GetJb()
        {
            return base.GetJb()
                .Adds("type", "pf")
                .AddBool("rs", refreshOnSuccess)
                .Adds("ot", okText)
                .Adds("ct", cancelText)
                .F("sf", success)
                .AddBool("cs", closeOnSuccess)
                .AddBool("udb",useDefaultButtons)
                .AddBool("ufd",useFormData);
        }
    }
}
