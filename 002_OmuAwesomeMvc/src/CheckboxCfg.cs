/*
 * Settings bag that CheckBox fills through its setters and reads while rendering. The constructor
 * creates three empty dictionaries and sets Enabled to true, so rendering can add attributes
 * without null checks.
 */
using System;
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public class CheckboxCfg : IAweCfg
    {
        public CheckboxCfg() {
            HtmlAttrs = new Dictionary<string, string>();
            InputHtmlAttrs = new Dictionary<string, string>();
            EditorAttrs = new Dictionary<string, string>();
            Enabled = true;
        }
        
        public string Svalue { get; set; }
        public string Prefix { get; set; }
        public IDictionary<string, string> HtmlAttrs { get; set; }
        public IDictionary<string, string> InputHtmlAttrs { get; set; }
        public IDictionary<string, string> EditorAttrs { get; set; }
        /// <summary>
        /// Receives this config and returns the markup for the visible part.
        /// </summary>
        public Func<CheckboxCfg, string> RenderDisp { get; set; }
        public string Mod { get; set; }
        /// <summary>
        /// Typed as object; CheckBox.Value stores a bool here.
        /// </summary>
        public object Value { get; set; }
        public bool Enabled { get; set; }
        public bool SyncScript { get; set; }
        public bool EmptyFalseVal { get; set; }
    }
}
