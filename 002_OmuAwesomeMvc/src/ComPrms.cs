/*
 * Parameter object for Util.AddCommon. The constructor binds it to a Jb, and callers fill only the
 * fields they need through initializers, leaving the rest null.
 */
using System;
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    internal class ComPrms
    {
        public Jb jb;
        public IList<Tuple<string, string, bool>> parents;
        public IDictionary<string, object> parameters;
        public string parameterFunc;
        public string dataFunc;
        public string id;
        public string url;
        public bool? enabled;
        public string[] parameterFuncs;
        public bool? load;
        public string type;
        public string prefix;

        public ComPrms(Jb jb)
        {
            this.jb = jb;
        }
    }
}
