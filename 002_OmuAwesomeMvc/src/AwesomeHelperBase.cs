/*
 * The base for every control as IHtmlContent. Writing it from Razor, ToString and ToHtmlString all
 * lead to the subclass's abstract Render.
 */
using System.IO;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;

namespace Omu.AwesomeMvc
{
    public abstract class AwesomeHelperBase : IHtmlContent
    {
        protected readonly AweInfo ai;

        protected AwesomeHelperBase(AweInfo aweInfo)
        {
            ai = aweInfo;
        }

        public AweInfo Awe
        {
            get { return ai; }
        }

        internal abstract string Render();

        private string Do()
        {
            return Render();
        }

        public override string ToString()
        {
            return Do();
        }

        public void WriteTo(TextWriter writer, HtmlEncoder encoder)
        {
            // The encoder is not used and the Render output is written unchanged, so Render must
            // return markup that is already encoded.
            writer.Write(Do());
        }

        public string ToHtmlString()
        {
            return Do();
        }
    }
}
