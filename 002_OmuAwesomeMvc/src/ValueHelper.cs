/*
 * Fluent contract for value editors, whose setters return the covariant helper type TH, plus the
 * IParentParamOpt and IClearBtnOpt shapes that option classes implement.
 */
using System.Collections.Generic;

namespace Omu.AwesomeMvc
{
    public interface IValueHelper<out TH> : IAweValHelper, IPartRender<TH>
    {
        TH Prefix(string value);
        TH Value(object value);
        TH Enabled(bool o);
        TH HtmlAttributes(object fieldAttributes, object inputAttributes = null);
    }

    public interface IParentParamOpt
    {
        List<ParentOpt> Parents { get; set; }
        List<ParameterOpt> Parameters { get; set; }
    }

    public interface IClearBtnOpt
    {
       bool? ClearBtn { get; set; }
    }
}
