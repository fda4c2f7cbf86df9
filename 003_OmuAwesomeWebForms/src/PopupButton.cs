/*
 * Holds one popup button's text, action and tag, as added by PopupBase.Button.
 */
namespace Omu.AwesomeWebForms
{
    internal class PopupButton
    {
        public string text { get; set; }

        public string action { get; set; }

        public object tag { get; set; }
    }
}
