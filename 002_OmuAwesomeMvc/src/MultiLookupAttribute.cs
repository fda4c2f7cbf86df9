/*
 * Lookup attribute with one more published option, DragAndDrop, stored only when assigned.
 */
namespace Omu.AwesomeMvc
{
	public class MultiLookupAttribute : LookupAttribute
	{
		public MultiLookupAttribute()
		{
		}

		public bool DragAndDrop
		{
			get { return getVal<bool>("DragAndDrop"); }
			set { wasSet.Add("DragAndDrop", value); }
		}
	}
}
