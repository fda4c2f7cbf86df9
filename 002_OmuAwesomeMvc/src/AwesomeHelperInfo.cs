/*
 * A plain carrier of an Id and a Load flag, with no logic.
 */
namespace Omu.AwesomeMvc
{
    public class AwesomeHelperInfo
    {
        public bool Load { get; set; }
        public string Id { get; set; }
    }
}
