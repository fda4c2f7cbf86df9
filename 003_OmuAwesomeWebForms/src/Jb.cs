namespace Omu.AwesomeMvc
{
    /// <summary>
    /// What the System.Web helpers ask of Jb beyond the members the two parts share.
    /// </summary>
    internal partial class Jb
    {
        /// <summary>
        /// The client method the settings are passed to, e.g. "ip" to init a popup from its markup.
        /// </summary>
        public string MethodName
        {
            get { return methodName; }
            set { methodName = value; }
        }

        /// <summary>
        /// Writes the key, as 1 or 0, only when the value differs from the client's default.
        /// </summary>
        public Jb AddBool(string key, bool val, bool def)
        {
            if (val != def) AddInt(key, val ? 1 : 0);
            return this;
        }

        /// <summary>
        /// Sends "e" as the other helpers do; not set means enabled.
        /// </summary>
        public Jb AddEnabled(bool? enabled)
        {
            return AddBool("e", enabled ?? true);
        }

        public string getFuncArg()
        {
            return GetJsonObj();
        }
    }
}
