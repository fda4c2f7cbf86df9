/*
 * A plain settings holder for a nest. ButtonClass is a second name for Name, and Toggle starts
 * true through its backing field.
 */
using System;

namespace Omu.AwesomeMvc
{
	public class Nest
	{
	    public string Url { get; set; }
	    public string Name { get; set; }
	    public string ButtonClass { get { return Name; } set {Name = value; } }
	    public string GetFunc { get; set; }
	    public bool LoadOnce { get; set; }
	    public bool Single { get; set; }
	    public bool Toggle { get { return toggle; } set { toggle = value; } }

	    private bool toggle = true;
	}
}
