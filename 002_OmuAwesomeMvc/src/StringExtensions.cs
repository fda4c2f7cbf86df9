/*
 * Encodes a string with Autil.Encode, turning null into an empty string instead.
 */
namespace Omu.AwesomeMvc
{
    internal static class StringExtensions
    {
        public static string Encode(this string s)
        {
            if (s == null) return string.Empty;
            return Autil.Encode(s);
        }
    }
}
