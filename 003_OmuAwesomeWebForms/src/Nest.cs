/*
 * Plain settings object with a Url, Name, GetFunc and flags; ButtonClass reads and writes the same
 * value as Name, and Toggle defaults to true.
 */
namespace Omu.AwesomeWebForms
{
    public class Nest
    {
        public string Url { get; set; }

        public string Name { get; set; }

        public string ButtonClass{get{return Name;}set { Name = value; }}

        public string GetFunc { get; set; }

        public bool LoadOnce { get; set; }

        public bool Single { get; set; }

        private bool toggle = true;
        public bool Toggle
        {
            get { return toggle; }
            set { toggle = value;}
        }
    }
}
