/*
 * Builds an ActivePanel helper that renders an empty div with a computed id, plus the client-side
 * setup that Util.AddCommon produces from its ActivePanelOpt. The Pref setter creates Opt on first
 * use. GetParts and Render both go through MidRender, which reads Opt, so Opt must exist before
 * either is called.
 */
namespace Omu.AwesomeWebForms
{
    public class ActivePanel : AwesomeHelperBase, IAwePrefHelper, IPartRenderBase
    {
        public ActivePanelOpt Opt { get; set; }

        public ActivePanel(AweInfo aweInfo)
            : base(aweInfo)
        {
            this.ReadMetasAndSetContextPrefix(aweInfo);
        }

        public string Pref
        {
            set
            {
                // Creating Opt here lets the prefix be set before any other option; assigning a
                // new Opt afterwards replaces the object holding that prefix.
                if (this.Opt == null)
                {
                    this.Opt = new ActivePanelOpt();
                }

                this.Opt.Prefix = value;
            }
        }

        public string Name
        {
            get
            {
                return this.Opt == null ? null : this.Opt.Name;
            }
        }

        public string[] GetParts()
        {
            return this.MidRender().GetParts();
        }

        internal Jb MidRender()
        {
            var jb = new Jb("activePanel");
            // Under WebForms the control's ClientID is used; otherwise the id comes from name and
            // prefix via Util.MakeId.
            var id = AinfUtil.GetId(this.ai, this.Opt.Name, this.Opt.Prefix);

            Util.AddCommon(new ComPrms(jb)
            {
                id = id,
                type = "activePanel",
                url = this.Opt.Url,
                dataFunc = this.Opt.DataFunc,
                parents = Util.ParentOptsToTuples(this.Opt.Parents),
                parameters =
                    Util.ParameterOptsToDict(this.Opt.Parameters),
                parameterFunc = this.Opt.ParameterFunc,
                prefix = this.Opt.Prefix
            });

            jb.Html = "<div id='" + id + "'></div>";

            return jb;
        }

        internal override string Render()
        {
            return this.MidRender().Render(this.Opt.SyncScript);
        }


    }
}
