/*
 * Write-only facade that a search action fills in. Each setter stores into one short-named field
 * of an AjaxListResultDto, and that DTO is exposed only through d.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Omu.AwesomeMvc
{
	public class AjaxListResult
	{
		/// <summary>
		/// Hidden from IntelliSense. It returns the same DTO instance that the setters write to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public AjaxListResultDto d => dto;
		private readonly AjaxListResultDto dto = new AjaxListResultDto();

		public IEnumerable<KeyContent> Items
		{
			set { dto.it = value; }
		}

		public bool More
		{
			set { dto.m = value; }
		}

		public string Content
		{
			set { dto.c = value; }
		}

		public string Thead
		{
			set { dto.th = value; }
		}

		public object Pivot
		{
			set { dto.p = value; }
		}
	}
}
