/*
 * Option bag for the active panel: ActivePanel.MidRender and Render read all eight properties, and
 * Parents and Parameters satisfy IParentParamOpt.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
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
