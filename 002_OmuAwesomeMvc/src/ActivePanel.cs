/*
 * Renders an active panel helper. MidRender copies every setting in Opt into a Jb of type
 * activePanel through Util.AddCommon and sets its markup to an empty div that carries the computed
 * id. GetParts returns that result in pieces, while Render emits it whole and passes
 * Opt.SyncScript.
 */
using System.Web;
using System.Web.Mvc;

namespace Omu.AwesomeMvc
{
    public class ActivePanel : AwesomeHelperBase, IAwePrefHelper, IPartRenderBase
    {
        public ActivePanel(AweInfo aweInfo) : base(aweInfo)
        {
            this.ReadMetasAndSetContextPrefix(aweInfo);
        }

        public ActivePanelOpt Opt { get; set; }

        /// <summary>
        /// Setting a prefix before Opt exists creates an empty ActivePanelOpt, so Pref may be
        /// assigned first.
        /// </summary>
        public string Pref
        {
            set
            {
                if (Opt == null) Opt = new ActivePanelOpt();
                Opt.Prefix = value;
            }
        }

        /// <summary>
        /// Returns null rather than throwing while Opt is unset.
        /// </summary>
        public string Name { get { return Opt == null ? null : Opt.Name; } }

        public string[] GetParts()
        {
            return MidRender().GetParts();
        }

        /// <summary>
        /// Opt is read without a null check, so it must be assigned, directly or through Pref,
        /// before GetParts or Render.
        /// </summary>
        internal Jb MidRender()
        {
            var jb = new Jb("activePanel");
            var id = ai.GetId(Opt.Name, Opt.Prefix);
            Util.AddCommon(new ComPrms(jb)
            {
                id = id,
                type = "activePanel",
                url = Opt.Url,
                dataFunc = Opt.DataFunc,
                parents = Util.ParentOptsToTuples(Opt.Parents),
                parameters = Util.ParameterOptsToDict(Opt.Parameters),
                parameterFunc = Opt.ParameterFunc,
                prefix = Opt.Prefix,
            });

            jb.Html = string.Format("<div id='{0}'></div>", id);
            return jb;
        }

        internal override string Render()
        {
            return MidRender().Render(Opt.SyncScript);
        }
    }
}
