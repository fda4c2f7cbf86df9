/*
 * Three named filter kinds; the shown code gives them no behavior.
 */
namespace Omu.Awem.Helpers
{
    public enum FilterType
    {
        Default,
        Multiselect,
        Multichk
    }
}
