/*
 * A key and content item with short-named properties that are hidden from editors. Each one is set
 * through a write-only alias with a readable name, and the boolean aliases are converted to ints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using Omu.AwesomeMvc;

namespace Omu.Awem.Helpers
{
	public class Oitem : KeyContent {
        public Oitem() { }
        public Oitem(object key, string content) : base(key, content) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string cs { get; set; }
        /// <summary>
        /// The class name is stored in cs.
        /// </summary>
        public string Class { set { cs = value; } }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public int l { get; set; }
        /// <summary>
        /// Setting Lazy also sets Collapsed to the same value, so set Collapsed afterwards to
        /// override it.
        /// </summary>
        public bool Lazy { set { cl = l = AweHelperUtil.ToBool(value); } }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public int cl { get; set; }
        public bool Collapsed { set { cl = AweHelperUtil.ToBool(value); } }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public int nv { get; set; }
        public bool NonVal { set { nv = AweHelperUtil.ToBool(value); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<object> it { get; set; }
        public IEnumerable<object> Items { set { it = value; } }
	}
}
