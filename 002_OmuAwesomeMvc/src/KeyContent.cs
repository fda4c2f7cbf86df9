/*
 * Key/content pair exposed through k and c. Each is HTML-encoded on read when the instance's
 * encode flag is on (the default) and Settings.HtmlEncodeEnabled is set. The constructors turn a
 * null key into an empty string. Key and Content are write-only and feed the same backing fields.
 */
using System.ComponentModel;

namespace Omu.AwesomeMvc
{
    public class KeyContent
    {
        public KeyContent()
        {
        }

        public KeyContent(object key, string content, bool encode)
        {
            // Set before Key and Content are assigned. Encoding is applied only when k or c is
            // read, so the order of these assignments does not change the result.
            this.encode = encode;
            key = key ?? "";
            Key = key.ToString();
            Content = content;
        }

        public KeyContent(object key, string content)
        {
            key = key ?? "";
            Key = key.ToString();
            Content = content;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
		public string k
		{
			get { return encode ? (Settings.HtmlEncodeEnabled ? StringExtensions.Encode(key) : key) : key; }
			set { key = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string c
		{
			get
			{

				return encode ? (Settings.HtmlEncodeEnabled ? StringExtensions.Encode(content) : content) : content;
			}
			set { content = value; }
		}

		public object Key { set {k = (value ?? "").ToString();} }

		public string Content { set { c = value; } }

		private string key;
		private string content;
		private bool encode = true;

		public bool Encode
		{
			set { encode = value; }
		}

	}
}
