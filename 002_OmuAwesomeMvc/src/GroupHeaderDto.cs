/*
 * Holds five short-named header values. The parameterless constructor allows creating an empty
 * instance.
 */
namespace Omu.AwesomeMvc
{

public class GroupHeaderDto
{

    public string c { get; set; }
    public bool cl { get; set; }
    public string k { get; set; }
    public object i { get; set; }
    public bool ip { get; set; }


public GroupHeaderDto()
{
}
}
}
