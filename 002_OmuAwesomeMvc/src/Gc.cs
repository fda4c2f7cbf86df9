/*
 * Two partial classes that hold settings only as plain auto-properties with no logic of their own:
 * Hg has an int and a string, and Gc has strings, ints, a nullable bool, an object Tag and an int
 * array named Hg.
 */
namespace Omu.AwesomeMvc
{
    internal partial class Hg
    {
        public int L { get; set; }
        public string C { get; set; }
    }

    internal partial class Gc
    {
        public string I { get; set; }
        public string P { get; set; }
        public string H { get; set; }
        public string T { get; set; }
        public string Ft { get; set; }
        public string F { get; set; }
        public int G { get; set; }
        public int S { get; set; }
        public int W { get; set; }
        public int Gd { get; set; }
        public int So { get; set; }
        public int Gk { get; set; }
        public int Gr { get; set; }
        public int Sort { get; set; }
        public int O { get; set; }
        public int Mw { get; set; }
        /// <summary>
        /// Nullable, so a value that was never set stays distinct from false.
        /// </summary>
        public bool? R { get; set; }
        public int Hid { get; set; }
        public object Tag { get; set; }
        public string Cc { get; set; }
        public int[] Hg { get; set; }
        public int Re { get; set; }
        public string Hcc { get; set; }
    }
}
