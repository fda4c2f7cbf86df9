using System.Collections.Generic;
using System.Web.Mvc;

namespace Omu.AwesomeMvc
{
    /// <summary>
    /// Passed to IEvalGridColumnCfg.EvalCfg when grid column settings are evaluated.
    /// </summary>
    public class GridColumnEvalContext
    {
        public HtmlHelper Html { get; set; }
        public List<string>  Mods { get; set; }
    }
}
