/*
 * Fluent builder that sets an item function on an internal tag, which ToTag hands out.
 */
namespace Omu.Awem.Helpers
{
	public class OchklCfg {
		public OchklCfg ItemFunc(string o) {
			tag.ItemFunc = o;
			return this;
		}


		private readonly OchklTag tag = new OchklTag();

		internal OchklTag ToTag() {
			return tag;
		}

	}

	class OchklTag {
		public string ItemFunc { get; set; }
	}
}
