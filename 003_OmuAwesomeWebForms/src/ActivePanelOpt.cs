/*
 * Plain option bag for an active panel: naming and script flags, a URL, data and parameter
 * functions, and Parents and Parameters lists that stay null until assigned.
 */
using System.Collections.Generic;

namespace Omu.AwesomeWebForms
{
    public class ActivePanelOpt : IParentParamOpt
    {
        public string Name { get; set; }
        public string Prefix { get; set; }
        public bool SyncScript { get; set; }
        public string Url { get; set; }
        public string DataFunc { get; set; }
        public string ParameterFunc { get; set; }
        public List<ParentOpt> Parents { get; set; }
        public List<ParameterOpt> Parameters { get; set; }
    }
}
