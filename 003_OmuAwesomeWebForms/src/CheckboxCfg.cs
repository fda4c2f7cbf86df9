/*
 * Holds all checkbox settings that CheckBox's fluent methods write and its render step reads. The
 * three attribute dictionaries are created empty so callers can add to them at once. Enabled
 * starts true. Value is object, so both bool and string values can be stored.
 */
using System;
using System.Collections.Generic;


namespace Omu.AwesomeWebForms
{
    public class CheckboxCfg : IAweCfg
    {
        public CheckboxCfg()
        {
            HtmlAttrs = new Dictionary<string, string>();
            InputHtmlAttrs = new Dictionary<string, string>();
            EditorAttrs = new Dictionary<string, string>();
            Enabled = true;
        }

        public object Tag { get; set; }

        public string Svalue { get; set; }

        public string Prefix { get; set; }

        public IDictionary<string, string> HtmlAttrs { get; set; }

        public IDictionary<string, string> InputHtmlAttrs { get; set; }

        public IDictionary<string, string> EditorAttrs { get; set; }

        /// <summary>
        /// When set, it replaces the default checkbox markup and receives this whole config.
        /// </summary>
        public Func<CheckboxCfg, string> RenderDisp { get; set; }

        public string Mod { get; set; }

        /// <summary>
        /// Object-typed, so it can hold a bool or a string; only true or "true" marks the display
        /// as checked.
        /// </summary>
        public object Value { get; set; }

        public bool Enabled { get; set; }

        public bool SyncScript { get; set; }

        public bool EmptyFalseVal { get; set; }
    }
}
