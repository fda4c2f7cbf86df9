/*
 * Contract for helpers that return their output as separate string parts.
 */
using System.Web;

namespace Omu.AwesomeMvc
{
    public interface IPartRenderBase
    {
        string[] GetParts();
    }
}
