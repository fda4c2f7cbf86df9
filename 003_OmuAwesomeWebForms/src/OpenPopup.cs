/*
 * Builds the JavaScript expression that opens a popup by name. Render returns an awe.open call
 * with the name, a JSON options object and the browser event. Setters chain and only store values,
 * and Name can replace the name given to the constructor. ToString returns the same string as
 * Render, so the object can be used wherever a string is expected.
 */
namespace Omu.AwesomeWebForms
{
    public class OpenPopup : AwesomeJsHelperBase
    {
        private string name;
        private string parameters;
        private string title;
        private int? height;
        private int? width;
        private int? maxWidth;
        private bool top;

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

        /// <summary>
        /// Takes the parameters as a ready string and stores it unchanged.
        /// </summary>
        public OpenPopup Params(string o)
        {
            parameters = o;
            return this;
        }

        /// <summary>
        /// A null object leaves any earlier parameters in place. Any other object is serialized by
        /// Autil.Serialize and replaces them.
        /// </summary>
        public OpenPopup Params(object o)
        {
            if (o != null)
                parameters = Autil.Serialize(o);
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

        public OpenPopup Top(bool o = true)
        {
            top = o;
            return this;
        }

        public OpenPopup MaxWidth(int o)
        {
            maxWidth = o;
            return this;
        }

        internal override string Render()
        {
            var jb = new Jb();
            jb.Add("params", parameters).Addsv("title", title).AddPresVal("height", height).AddPresVal("width", width)
                .AddPresVal("maxw", maxWidth).AddBool("top", top, false);
            // The generated call passes event, so it depends on an event variable being in scope
            // where the script runs.
            return string.Format("awe.open('{0}', {1}, event)", name, jb.GetJsonObj());
        }

        public override string ToString()
        {
            return Render();
        }
    }
}
