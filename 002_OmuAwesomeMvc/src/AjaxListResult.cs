using System.Collections.Generic;
using System.ComponentModel;

namespace Omu.AwesomeMvc
{
	public class AjaxListResult
	{
		/// <summary>
		/// Hidden from IntelliSense; the write-only properties fill this dto for serialization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public AjaxListResultDto d => o;
		private readonly AjaxListResultDto o = new AjaxListResultDto();

		public IEnumerable<KeyContent> Items
		{
			set { o.it = value; }
		}

		public bool More
		{
			set { o.m = value; }
		}

		public string Content
		{
			set { o.c = value; }
		}

		public string Thead
		{
			set { o.th = value; }
		}

		public object Pivot
		{
			set { o.p = value; }
		}
	}
}
