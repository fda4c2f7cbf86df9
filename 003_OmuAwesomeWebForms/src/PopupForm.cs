/*
 * Builders for popups that contain a form, layered on PopupBase. The constructor first applies
 * Settings.PopupForm, then, if a Settings.GetText function is set, takes the title and the OK and
 * Cancel texts from it. GetJb appends the form-specific keys after the base keys and sets the type
 * to "pf". InitPopupForm adds the tag and renders a hidden div named after the popup, in the same
 * way as InitPopup.
 */
namespace Omu.AwesomeWebForms
{
    public abstract class PopupFormActionBase<TModel, TH> : PopupBase<TModel, TH> where TH : PopupFormActionBase<TModel, TH>
    {
        internal string success;
        internal bool refreshOnSuccess;
        internal string okText;
        internal string cancelText;
        /// <summary>
        /// closeOnSuccess and useDefaultButtons start as true, and their setters take the value
        /// explicitly, so passing false is the way to turn them off.
        /// </summary>
        internal bool closeOnSuccess = true;
        internal bool useDefaultButtons = true;
        internal bool useFormData = false;

        protected PopupFormActionBase(AweInfo aweInfo) : base(aweInfo)
        {
            Extensions.ReadSettings(this, typeof(Settings.PopupForm));
            if (Settings.GetText != null)
            {
                // GetText is asked with a section and key pair. A null result leaves the field as
                // ReadSettings or its initializer left it.
                Setv(ref title, Settings.GetText("PopupForm", "Title"));
                Setv(ref okText, Settings.GetText("PopupForm", "OkText"));
                Setv(ref cancelText, Settings.GetText("PopupForm", "CancelText"));
            }
        }

        /// <summary>
        /// Overwrites the target only when the new value is not null, so an empty string does
        /// replace it.
        /// </summary>
        private static void Setv(ref string s, string s1)
        {
            if (s1 != null)
                s = s1;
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
            return (TH)this;
        }

        public TH RefreshOnSuccess(bool o)
        {
            refreshOnSuccess = o;
            return (TH)this;
        }

        internal override Jb GetJb()
        {
            // The type "pf" is added after the base keys, so when PopupBase or a subclass has
            // already added a type, the Jb ends up holding two type entries.
            return base.GetJb().Adds("type", "pf")
                .AddBool("rs", refreshOnSuccess, false).Adds("ot", okText).Adds("ct", cancelText)
                .F("success", success).AddBool("closeOnSuccess", closeOnSuccess, false)
                .AddBool("udb", useDefaultButtons, false).AddBool("ufd", useFormData, false);
        }
    }

    public class InitPopupForm<TModel> : PopupFormActionBase<TModel, InitPopupForm<TModel>>
    {
        private object tag;

        public InitPopupForm(AweInfo aweInfo) : base(aweInfo)
        {
        }

        public InitPopupForm<TModel> Tag(object o)
        {
            tag = o;
            return this;
        }

        internal override Jb GetJb()
        {
            return base.GetJb().Add("tag", tag.ToJson());
        }

        internal override string Render()
        {
            var jb = GetJb();
            // This is the same hidden-div wrapper as InitPopup, so a form popup and a plain popup
            // with the same name get the same div id.
            jb.MethodName = "ip";
            return string.Format(@"<div id=""{1}-awein"" {2}>{0}</div>", jb.Render(false),
                name, Util.HiddenAttrOrClassHid());
        }
    }
}
