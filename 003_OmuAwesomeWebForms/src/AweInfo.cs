namespace Omu.AwesomeWebForms
{
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.UI;

    public class AweInfo
    {
        /// <summary>
        /// Property of the Model to point to
        /// </summary>
        public string Prop { get; set; }

        /// <summary>
        /// Model property Metadata
        /// </summary>
        public ModelMetadata Metadata { get; set; }

        /// <summary>
        /// Html object that is used in Asp.Net Mvc
        /// </summary>
        public HtmlHelper Html { get; set; }

        /// <summary>
        /// Web control that is used in Asp.Net webforms
        /// </summary>
        public Ocon Control { get; set; }

        /// <summary>
        /// Asp.net Page
        /// </summary>
        public Page Page { get; set; }
    }

    /// <summary>
    /// Short member names keep the serialized JSON small: it holds the items and v holds the
    /// selected value.
    /// </summary>
    public class AweItemsDto
    {
        public IEnumerable<KeyContent> it {get;set;}

        public object v { get; set; }
    }   

    /// <summary>
    /// Write-only wrapper; callers fill Items and Value, and d is what gets serialized.
    /// </summary>
    public class AweItems
    {
        readonly AweItemsDto dto = new AweItemsDto();

        public AweItemsDto d
        {
            get
            {
                return dto;
            }
        }

        public IEnumerable<KeyContent> Items { set { dto.it = value; } }

        public object Value { set { dto.v = value; } }
    }
}
