/*
 * Lookup options: the shared lookup set plus a GetItemUrl string.
 */
namespace Omu.AwesomeWebForms
{
    public class LookupOpt : LookupBaseOpt
    {
        public string GetItemUrl { get; set; }
    }
}
