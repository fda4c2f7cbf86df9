/*
 * Renders the same way as the popup initializer, but on the popup-form base: a hidden div with id
 * name plus "-awein", holding an awe.ip script with popup options, name and JSON tag.
 */
namespace Omu.AwesomeMvc
{
	public class InitPopupForm<TModel> : PopupFormActionBase<TModel, InitPopupForm<TModel>>
	{
		public InitPopupForm(AweInfo aweInfo) : base(aweInfo)
		{
		}


		private object tag;

		public InitPopupForm<TModel> Tag(object o)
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
