/*
 * Builds the reply to an AJAX list request. The caller sets the write-only properties `Items`,
 * `More`, `Content`, `Thead` and `Pivot`, each of which stores into a short-named field of one
 * `AjaxListResultDto`. The `d` property is the only way to read that DTO back.
 */
using System.Collections.Generic;
using System.ComponentModel;

// ReSharper disable InconsistentNaming
namespace Omu.AwesomeWebForms
{
    public class AjaxListResultDto
    {
        public IEnumerable<KeyContent> it { get; set; }
        public bool m { get; set; }
        public string c { get; set; }
        public string th { get; set; }
        public object p { get; set; }
    }

    public class AjaxListResult
    {
        /// <summary>
        /// `EditorBrowsable(Never)` hides `d` from IntelliSense, yet it stays public and readable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AjaxListResultDto d
        {
            get { return dto; }
        }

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
            set
            {
                dto.c = value;
            }
        }
        public string Thead
        {
            set
            {
                dto.th = value;
            }
        }

        public object Pivot
        {
            set { dto.p = value; }
        }

        /// <summary>
        /// Created once per result, so every setter writes into the same DTO that `d` returns.
        /// </summary>
        private readonly AjaxListResultDto dto = new AjaxListResultDto();
    }
}
