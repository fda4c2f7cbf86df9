/*
 * Registers a context prefix when constructed and removes it on Dispose, for use in a using block;
 * a null prefix is derived by Autil.GetPrefix.
 */
namespace Omu.AwesomeWebForms
{
    using System;
    using System.Web;
    using System.Web.Mvc;


    public class AweContext<T> : IDisposable
    {
        private readonly AwesomeHtmlHelper<T> ai;

        public AweContext(AwesomeHtmlHelper<T> ahtml, string prefix)
        {
            this.ai = ahtml;

            if (prefix == null)
            {
                prefix = Autil.GetPrefix(ahtml);
            }

            Util.AddContext(ahtml, prefix);
        }

        public void Dispose()
        {
            Util.RemoveContext(this.ai);
        }
    }
}
