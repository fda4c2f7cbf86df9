/*
 * Describes one grid column: its bound property, header text, sizing, sort and group state, and
 * client format string. When Header or ClientFormat is not set explicitly, it is derived from
 * Bind.
 */
namespace Omu.AwesomeWebForms
{
  public class Column
  {
    private string bind;
    private string header;
    private string clientFormat;

    public string Id { get; set; }

    public int[] HeaderGroupsIndx { get; set; }

    public string[] HeaderGroups { get; set; }

    public string Bind
    {
      get { return this.bind; }
      set { this.bind = value; }
    }

    /// <summary>
    /// Name is an alias for Bind, and both share the same backing field.
    /// </summary>
    public string Name
    {
      get { return this.Bind; }
      set { this.Bind = value; }
    }

    /// <summary>
    /// Without an explicit header, this falls back to the text before the first dot of bind. For
    /// example, Person.Name gives Person, Price gives Price, and a null bind gives an empty string.
    /// </summary>
    public string Header
    {
      get
      {
        if (this.header != null) return this.header;
        if (this.bind != null)
        {
          if (this.bind.Contains("."))
          {
            return this.bind.Substring(0, this.bind.IndexOf("."));
          }

          return this.bind;
        }

        return string.Empty; 
      }
      set { this.header = value; }
    }

    public bool? Sortable { get; set; }

    public bool? Groupable { get; set; }

    public bool? Resizable { get; set; }

    public int Width { get; set; }

    public int MinWidth { get; set; }

    public double Grow { get; set; }

    public byte PercentWidth { get; set; }

    /// <summary>
    /// Write-only shortcut that overwrites ClientFormat; for example, Total becomes .(Total).
    /// </summary>
    public string Prop
    {
      set
      {
        this.ClientFormat = ".(" + value + ")";
      }
    }
    
    /// <summary>
    /// Without an explicit value, a dotted bind has its dots removed and is wrapped, so Person.Name
    /// gives .(PersonName). An undotted or null bind yields null.
    /// </summary>
    public string ClientFormat
    {
      get
      {
        if (this.clientFormat != null) return this.clientFormat;
        return this.bind != null && this.bind.Contains(".") ? ".(" + this.bind.Replace(".", string.Empty) + ")" : this.clientFormat;
      }
      set { this.clientFormat = value; }
    }

    public string FooterClientFormat { get; set; }

    public bool Group { get; set; }

    public Sort Sort { get; set; }

    public int SortRank { get; set; }

    public int GroupRank { get; set; }

    public bool? GroupRemovable { get; set; }

    public string ClientFormatFunc { get; set; }

    public int Order { get; set; }

    public bool Hidden { get; set; }

    public object Tag { get; set; }

    public string CssClass { get; set; }
    
    public bool? Reorderable { get; set; }

    public string HeaderCssClass { get; set; }
  }
}
