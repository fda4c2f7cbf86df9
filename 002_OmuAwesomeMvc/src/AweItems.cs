/*
 * A compact transfer object: write-only Items and Value setters fill the short-named it and v
 * fields of the DTO, which is exposed through d.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public class AweItemsDto
    {
        public IEnumerable<KeyContent> it { get; set; }
        public object v { get; set; }
    }

    public class AweItems
    {
        private readonly AweItemsDto dto = new AweItemsDto();
        public AweItemsDto d => dto;

        public IEnumerable<KeyContent> Items { set { dto.it = value; } }
        public object Value { set { dto.v = value; } }
    }
}
