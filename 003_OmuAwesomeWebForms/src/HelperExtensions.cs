/*
 * Returns the first element of the helper's GetParts result as its format.
 */
namespace Omu.AwesomeWebForms
{
    public static class HelperExtensions
    {
        public static string GetFormat<T>(this IPartRender<T> helper)
        {
            return helper.GetParts()[0];
        }
    }
}
