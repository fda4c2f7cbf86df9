/*
 * Builds a JavaScript call string that opens a named popup on the client. The setters store the
 * name, parameters and optional sizes. Render assembles them into awe.open('name', {...}, event),
 * and ToString returns the same string so the object can be written out directly.
 */
namespace Omu.AwesomeMvc
{
    public class OpenPopup : AwesomeJsHelperBase
    {
        private string name;
        private string parameters;
        private string title;
        private int? height;
        private int? width;
        private int? maxWidth;

        public OpenPopup(string name)
        {
            this.name = name;
        }

        public OpenPopup Name(string o)
        {
            name = o;
            return this;
        }

        public OpenPopup Title(string o)
        {
            title = o;
            return this;
        }

        public OpenPopup Params(string o)
        {
            parameters = o;
            return this;
        }

        /// <summary>
        /// A null object leaves earlier parameters untouched; any other object is serialized to a
        /// string.
        /// </summary>
        public OpenPopup Params(object o)
        {
            if (o != null) parameters = Autil.Serialize(o);
            return this;
        }

        public OpenPopup Height(int o)
        {
            height = o;
            return this;
        }

        public OpenPopup Width(int o)
        {
            width = o;
            return this;
        }

        public OpenPopup MaxWidth(int o)
        {
            maxWidth = o;
            return this;
        }

        internal override string Render()
        {
            var p = new Jb();
            p.Add("params", parameters);
            var pw = new Jb();
            pw
                .Addsv("t", title)
                .AddPresVal("h", height)
                .AddPresVal("w", width)
                .AddPresVal("mw", maxWidth);
            // The window options are nested under "p" only when IsEmpty reports that the options
            // object has content.
            if (!pw.IsEmpty())
                p.Add("p", pw.GetJsonObj());
            // The name is inserted as given between single quotes, followed by the settings
            // object.
            return string.Format("awe.open('{0}', {1}, event)", name, p.GetJsonObj());
        }

        public override string ToString()
        {
            return Render();
        }
    }
}
