/*
 * Holds the ajax list result data under short property names: items, more flag, content, thead and
 * pivot.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
	public class AjaxListResultDto
	{
		public IEnumerable<KeyContent> it { get; set; }

		public bool m { get; set; }

		public string c { get; set; }

		public string th { get; set; }

		public object p { get; set; }
	}
}
