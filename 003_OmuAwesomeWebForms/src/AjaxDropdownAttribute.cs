/*
 * Metadata attributes that carry prefix, controller and action settings for ajax list editors; the
 * base AwesomeMetadataAttribute copies the set properties into model metadata.
 */
namespace Omu.AwesomeWebForms
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq.Expressions;
    using System.Web.Mvc;

    public class AjaxDropdownAttribute : AwesomeMetadataAttribute
    {
        public string Prefix { get; set; }

        public string Controller { get; set; }

        public string Action { get; set; }
    }

    public class AjaxCheckBoxListAttribute : AjaxDropdownAttribute
    {
    }

    public class AjaxRadioListAttribute : AjaxDropdownAttribute
    {
    }

    public class AutocompleteAttribute : AjaxDropdownAttribute
    {
        public string PropId { get; set; }

        /// <summary>
        /// Zero means unset, because the base class skips int properties equal to 0.
        /// </summary>
        public int MinLength { get; set; }

        public int Delay { get; set; }
    }
}
