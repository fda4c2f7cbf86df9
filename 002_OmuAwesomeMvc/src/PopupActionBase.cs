/*
 * A popup helper that loads its content from an action. Render emits awe.op(event, settings), with
 * the popup window options nested under "p".
 */
namespace Omu.AwesomeMvc
{
    public class PopupActionBase<TModel, TH> : PopupBase<TModel, TH> where TH : PopupActionBase<TModel, TH>
    {
        internal bool loadOnce;

        public PopupActionBase(AweInfo aweInfo) : base(aweInfo) {
            Extensions.ReadSettings(this, typeof(Settings.Popup));
        }

        public TH LoadOnce(bool o = true)
        {
            loadOnce = o;
            // Loading once requires keeping the popup after it closes, so removeOnClose is
            // cleared. Passing false leaves removeOnClose unchanged.
            if(o) removeOnClose = false;
            return (TH)this;
        }

        internal override string Render()
        {
            var jb = GetJb()
                     .Add("p", GetPopupJb().GetJsonObj());

            return string.Format("awe.op(event,{0})", jb.GetJsonObj());
        }

        internal override Jb GetJb()
        {
            return base.GetJb()
                .AddBool("lo", loadOnce)
                .Adds("type", "op");
        }
    }
}
