/*
 * Scopes a naming prefix to a using block. The constructor registers the prefix on the helper,
 * falling back to Autil.GetPrefix when none is given, and Dispose removes it.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;

namespace Omu.AwesomeMvc
{
    public class AweContext<T>:IDisposable
    {
        private readonly AwesomeHtmlHelper<T> ai;

        public AweContext(AwesomeHtmlHelper<T> ahtml, string prefix)
        {
            ai = ahtml;
            if (prefix == null) prefix = Autil.GetPrefix(ahtml);
            ahtml.AddContext(prefix);
        }

        public void Dispose()
        {
            ai.RemoveContext();
        }
    }
}
