/*
 * Holds settings with no behavior: a title, yes and no texts, a message, width, height, a modal
 * flag and a position string.
 */
namespace Omu.AwesomeMvc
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
