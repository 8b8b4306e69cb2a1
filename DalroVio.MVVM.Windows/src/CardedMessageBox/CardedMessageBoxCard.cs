/*
 * Immutable data for one selectable card in a carded message box: title, image brush and its
 * display size, description, and the result string the card carries.
 */
namespace DalroVio.MVVM.Windows.CardedMessageBox
{
    public class CardedMessageBoxCard
    {
        public string Title { get; }
                
        public System.Windows.Media.Brush Image { get; }

        public System.Windows.Size ImageSize { get; }
        
        public string Description { get; }
        
        public string Result { get; }

        public CardedMessageBoxCard(string title, System.Windows.Media.Brush image, string description, string result, System.Windows.Size? imageSize = null)
        {
            Title = title;
            Image = image;
            Description = description;
            Result = result;
            // A null imageSize falls back to 42 by 42; a given size is kept as passed.
            ImageSize = imageSize ?? new System.Windows.Size(42, 42);
        }
    }
}
