/*
 * Helper interfaces stacked by inheritance; Pref and Sval are write-only setters.
 */
using System.Web;

namespace Omu.AwesomeMvc
{
    public interface IAweBaseHelper : IHtmlString
    {
        AweInfo Awe { get; }
    }

    public interface IAweValHelper : IAwePrefHelper
    {
        string Sval { set; }

    }

    public interface IAwePrefHelper : IAweBaseHelper
    {
        string Pref { set; }
        string Name { get; }
    }
}
