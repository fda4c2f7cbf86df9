/*
 * Overwrites the global action names used by lookups for searching and by multi-lookups for
 * loading selected items.
 */
using Omu.AwesomeMvc;

namespace Omu.Awem.Utils
{
    public static class VbNetUtil
    {
        public static void AdjustLookupActionNames()
        {
            Settings.Lookup.SearchAction = "SearchItems";
            Settings.MultiLookup.SelectedAction = "SelectedItems";
        }
    }
}
