/*
 * Generic WebForms server control that writes whatever string its Renderer delegate returns and
 * keeps one posted value in ViewState. When the page hands it post data, LoadPostData stores the
 * posted string and returns true only if it differs from the stored value. The page then calls
 * RaisePostDataChangedEvent, which raises ValueChanged.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.UI;

namespace Omu.AwesomeWebForms
{
    [ToolboxData("<{0}:Ocon runat=server></{0}:Ocon>")]
    [DefaultProperty("Value"), ValidationProperty("Value")]
    public class Ocon : Control, IPostBackDataHandler
    {
        public Func<string> Renderer { get; set; }

        [Bindable(true), DefaultValue("")]
        public object Value
        {
            get { return ViewState["Value"]; }
            set { ViewState["Value"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // With no Renderer set, the control writes nothing.
            if (Renderer != null)
                writer.Write(Renderer());
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var postedValue = postCollection[postDataKey];

            // Example: with nothing stored and the field absent from the post, the method returns
            // false and the value stays null.
            if (Value == null && postedValue == null)
            {
                return false;
            }
            // The comparison uses ToString. A stored 5 and a posted "5" count as unchanged, while
            // a posted "6" replaces the value with the string "6".
            if (Value == null || Value.ToString() != postedValue)
            {
                Value = postedValue;
                return true;
            }
            return false;
        }

        #region ** value changed

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        #endregion

        public void RaisePostDataChangedEvent()
        {
            OnValueChanged(EventArgs.Empty);
        }
    }
}
