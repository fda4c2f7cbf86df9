using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    /// <summary>
    /// Short member names keep the serialized JSON small: it holds the items and v holds the
    /// selected value.
    /// </summary>
    public class AweItemsDto
    {
        public IEnumerable<KeyContent> it { get; set; }
        public object v { get; set; }
    }

    public class AweItems
    {
        private readonly AweItemsDto o = new AweItemsDto();
        public AweItemsDto d => o;

        public IEnumerable<KeyContent> Items { set { o.it = value; } }
        public object Value { set { o.v = value; } }
    }
}
