namespace Omu.AwesomeMvc
{
	/// <summary>
	/// Adds no members; it reuses the dropdown's keys.
	/// </summary>
	public class AjaxRadioListAttribute : AjaxDropdownAttribute
	{
		public AjaxRadioListAttribute()
		{
		}
	}
}
