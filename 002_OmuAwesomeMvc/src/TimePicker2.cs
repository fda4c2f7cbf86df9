/*
 * Renders a time picker as an input inside a field div followed by an awe-display div, together
 * with a Jb of type timePicker that carries the clear-button, enabled, seconds and format
 * settings. MidRender reads Opt unguarded, so Opt must be assigned, or created through Pref or
 * Sval, before rendering. GetParts and Render both rebuild through MidRender, and Render passes
 * Opt.SyncScript.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Omu.AwesomeMvc
{
    public class TimePicker2 : AwesomeHelperBase, IPartRenderBase, IAweValHelper
    {
        public TimePicker2(AweInfo aweInfo) : base(aweInfo)
        {
            this.ReadMetasAndSetContextPrefix(aweInfo);
        }

        public TimePickerOpt Opt { get; set; }

        public string Pref
        {
            set
            {
                if (Opt == null) Opt = new TimePickerOpt();
                Opt.Prefix = value;
            }
        }

        public string[] GetParts()
        {
            return MidRender().GetParts();
        }

        internal Jb MidRender()
        {
            var format = Autil.CurrentTimeFormat(Opt.ShowSeconds);
            // ai.Prop is set to Opt.Name before InitAttributes runs.
            ai.Prop = Opt.Name;
            var ainfo = ai;

            // A DateTime value is formatted in the current culture, with seconds when ShowSeconds
            // is on. For example, 14:05:30 gives 2:05 PM under en-US when ShowSeconds is false,
            // and 2:05:30 PM when it is true; any other value goes through ToNStr.
            Func<object, string> f = val =>
            {
                if (val is DateTime)
                {
                    var v = (DateTime)val;
                    return Opt.ShowSeconds ? v.ToLongTimeString() : v.ToShortTimeString();
                }
                return Extensions.ToNStr(val);
            };
            IDictionary<string, string> inAttr;
            IDictionary<string, string> fieldAttr;
            // A null Enabled counts as enabled here.
            Util.InitAttributes(ainfo, Opt.Value, Opt.Svalue, Opt.Prefix, Opt.CssClass, Opt.InputAttr, null, Opt.FieldAttr, null, null,
                out inAttr, out fieldAttr, Opt.Enabled.HasValue ? Opt.Enabled.GetValueOrDefault() : true, f);
            inAttr.AddIfLacks("type", "hidden");

            // The format comes from the same ShowSeconds flag as the formatter above, so the
            // displayed text and the format stay consistent.
            var jb = new Jb("timePicker")
                .AddBool("clearBtn", Opt.ClearBtn)
                .AddEnabled(Opt.Enabled)
                .AddBool("showSeconds", Opt.ShowSeconds, false)
                .Adds("format", format);

            Util.AddCommon(new ComPrms(jb) {
                enabled = Opt.Enabled,
                id = inAttr["id"],
                type = "timePicker",
            });

            jb.Html = string.Format("<div {0} ><input {1} {2} /><div class='awe-display'></div></div>", fieldAttr.DictToHtmlAttr(),
            inAttr.DictToHtmlAttr(), Extensions.UnobsValid(ainfo, true));


            return jb;
        }



        internal override string Render()
        {
            return MidRender().Render(Opt.SyncScript);
        }

        /// <summary>
        /// Like Pref, this creates Opt on demand, so either setter can be called first.
        /// </summary>
        public string Sval
        {
            set
            {
                if (Opt == null) Opt = new TimePickerOpt();
                Opt.Svalue = value;
            }
        } 


        public string Name { get { return Opt == null ? null : Opt.Name; } }

    }
}
