/*
 * Holds export settings: columns carry a header, a bound property path, a width starting at 140, a
 * hidden flag and an optional formatter. GridExpParams strips dots and parentheses from visible
 * names just as ModelPropName does, so the two forms can be matched.
 */
using System;
using System.Linq;


namespace Omu.Awem.Export
{
    public class ExpColumn
    {
        private string header;
        private string propertyName;
        private float width = 140f;

        public string Header
        {
            // An unset header falls back to Name.
            get { return header ?? propertyName; }
            set { header = value; }
        }

	    public string Name
	    {
		    get { return propertyName; }
		    set { propertyName = value; }
	    }
        
        public string ModelPropName
        {
            get
            {
                if (propertyName == null) return String.Empty;
                // "Address.City" gives "AddressCity" and "Count()" gives "Count".
                return propertyName.Replace(".", String.Empty).Replace("(", String.Empty).Replace(")", String.Empty);
            }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public bool Hidden { get; set; }

        public Func<object, string, string> ClientFormatFunc { get; set; }
    }


    public class GridExpParams
    {
        public string[] VisNames { get; set; }

        public string[] GetVisNames()
        {
            var r = new string[0];
            if (VisNames != null)
                r = VisNames.Select(o => o.Replace(".", "").Replace("(", "").Replace(")", "")).ToArray();
            return r;
        }
    }
}
