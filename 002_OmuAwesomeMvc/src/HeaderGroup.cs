/*
 * Holds an id, a nesting level and content text.
 */
namespace Omu.AwesomeMvc
{

public class HeaderGroup
{
    public string Id { get; set; }

    public int Level { get; set; }

    public string Content { get; set; }
}
}
