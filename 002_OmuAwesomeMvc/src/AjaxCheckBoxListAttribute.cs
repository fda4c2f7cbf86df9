/*
 * Attribute that gets the Controller and Prefix metadata handling of AjaxDropdownAttribute
 * unchanged, under its own name.
 */
namespace Omu.AwesomeMvc
{
	public class AjaxCheckBoxListAttribute : AjaxDropdownAttribute
	{
		public AjaxCheckBoxListAttribute()
		{
		}
	}
}
