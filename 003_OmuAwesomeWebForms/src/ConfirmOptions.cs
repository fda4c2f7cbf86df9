/*
 * Holds the title, button texts, message, size, modality and position that a form uses for its
 * confirm dialog.
 */
namespace Omu.AwesomeWebForms
{
  public class ConfirmOptions
  {
    public string Title { get; set; }

    public string YesText { get; set; }

    public string NoText { get; set; }

    public string Message { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }
    
    public bool Modal { get; set; }

    public string Position { get; set; }
  }
}
