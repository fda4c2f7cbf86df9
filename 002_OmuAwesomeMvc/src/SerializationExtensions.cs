
/*
 * Serializes any object with Autil.Serialize, giving an empty string for null.
 */
namespace Omu.AwesomeMvc
{
    internal static class SerializationExtensions
    {
        internal static string ToJson(this object o)
        {
            if (o == null) return string.Empty;
            return Autil.Serialize(o);
        }
    }
}
