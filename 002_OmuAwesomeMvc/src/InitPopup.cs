/*
 * Configures a popup and renders it as a hidden div with id name plus "-awein", holding a script
 * that calls awe.ip. The settings include the popup options under p, the name, and the tag
 * serialized to JSON.
 */
namespace Omu.AwesomeMvc
{
    public class InitPopup<TModel> : PopupActionBase<TModel, InitPopup<TModel>>
    {
        public InitPopup(AweInfo aweInfo) : base(aweInfo)
        {
        }


        private object tag;

        public InitPopup<TModel> Tag(object o)
        {
            tag = o;
            return this;
        }

        internal override Jb GetJb()
        {
            return base.GetJb().Add("p", GetPopupJb().GetJsonObj()).Adds("i", name).Add("tag", SerializationExtensions.ToJson(tag));
        }

        internal override string Render()
        {
            return string.Format("<div id=\"{1}-awein\" style=\"display:none;\">{0}</div>", GetJb().ToScript("ip"), name);
        }
    }
}
