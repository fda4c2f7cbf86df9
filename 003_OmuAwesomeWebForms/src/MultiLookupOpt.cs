/*
 * Multi-lookup options: the shared lookup set plus a GetItemsUrl string.
 */
namespace Omu.AwesomeWebForms
{
    public class MultiLookupOpt : LookupBaseOpt
    {
        public string GetItemsUrl { get; set; }
    }
}
