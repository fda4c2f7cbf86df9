namespace Omu.AwesomeMvc
{
    /// <summary>
    /// The column and header group settings that only the System.Web grid sends.
    /// </summary>
    internal partial class Gc
    {
        public double Grow { get; set; }
    }

    internal partial class Hg
    {
        public string Cc { get; set; }
    }
}
