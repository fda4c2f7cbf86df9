/*
 * Builds a FilterInlElm describing how an inline filter editor is rendered. It first sets the
 * helper's prefix to the fixed string "#Prefix" and, when the helper also takes a value, its value
 * to "#Value". It then reads up to three format strings through GetFormats, and uses one property
 * name for both the value and the model binding.
 */
using System;
using Omu.AwesomeMvc;

namespace Omu.Awem.Helpers
{
    internal static class InlHelperUtil
    {
        public static FilterInlElm GetFilterInlElm(IAwePrefHelper helper, string valProp = null)
        {

            helper.Pref = "#Prefix";
            var vh = helper as IAweValHelper;
            if (vh != null) vh.Sval = "#Value";
            Tuple<string, string,string> forms = GetFormats(helper);
            var prop = valProp ?? helper.Awe.Prop;
            return new FilterInlElm
                {
                    format = forms.Item1,
                    strFunc = forms.Item2,
                    strOpt = forms.Item3,
                    valProp = prop,
                    modelProp = prop,
                };
        }

        public static Tuple<string, string, string> GetFormats(IAwePrefHelper helper)
        {
            var r = helper as IPartRenderBase;
            if (r != null)
            {
                var parts = r.GetParts();
                // GetParts must return at least three entries; only the first three are used.
                return new Tuple<string, string, string>(parts[0], parts[1], parts[2]);
            }
            // A helper that does not render in parts supplies its whole string form as the format,
            // with no function or option strings.
            return new Tuple<string, string, string>(helper.ToString(), null, null);
        }
    }
}
