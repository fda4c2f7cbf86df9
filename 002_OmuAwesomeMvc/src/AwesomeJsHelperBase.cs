/*
 * Base for helpers that make markup through Render: ToHtmlString returns its result and WriteTo
 * writes it as is, ignoring the encoder.
 */
using System.IO;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;

namespace Omu.AwesomeMvc
{
    public abstract class AwesomeJsHelperBase : IHtmlContent
    {
        internal abstract string Render();

        public string ToHtmlString() {
            return Render();
        }

        public void WriteTo(TextWriter writer, HtmlEncoder encoder) {
            writer.Write(Render());
        }
    }
}
