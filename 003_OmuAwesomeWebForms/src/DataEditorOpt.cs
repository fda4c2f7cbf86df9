/*
 * Extends EditorOpt with data loading settings: a nullable Load flag, URL, data and parameter
 * functions, Parents and Parameters lists, and AutoSelectFirst.
 */
using System.Collections.Generic;

namespace Omu.AwesomeWebForms
{
    public class DataEditorOpt : EditorOpt, IParentParamOpt
    {
        public bool? Load { get; set; }
        public string Url { get; set; }
        public string DataFunc { get; set; }
        public string ParameterFunc { get; set; }
        public List<ParentOpt> Parents { get; set; }
        public List<ParameterOpt> Parameters { get; set; }
        public bool AutoSelectFirst { get; set; }
    }
}
