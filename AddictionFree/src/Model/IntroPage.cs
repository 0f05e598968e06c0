/*
 * Immutable entry for one intro screen, pairing an image name with a title and body text, all set
 * once.
 */
namespace AddictionFree.Model
{
    public class IntroPage
    {
        public IntroPage(string imageName, string title, string text)
        {
            ImageName = imageName;
            Title = title;
            Text = text;
        }

        public string ImageName { get; private set; }

        public string Title { get; private set; }

        public string Text { get; private set; }
    }
}
