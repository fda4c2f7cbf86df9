/*
 * GetFormat returns element zero of an IPartRender's GetParts array.
 */
namespace Omu.AwesomeMvc
{
	public static class HelperExtensions
	{
		public static string GetFormat<T>(this IPartRender<T> helper)
		{
			return helper.GetParts()[0];
		}
	}
}
