/*
 * Argument to IEvalGridColumnCfg.EvalCfg: the view's HTML helper plus a list of mod names.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Omu.AwesomeMvc
{
    public class GridColumnEvalContext
    {
        public IHtmlHelper Html { get; set; }
        public List<string>  Mods { get; set; }
    }
}
