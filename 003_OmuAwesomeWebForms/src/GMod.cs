/*
 * Pairs a name with an untyped options object.
 */
namespace Omu.AwesomeWebForms
{
  public class GMod
  {
    public string Name { get; set; }

    public object Opt { get; set; }
  }
}
