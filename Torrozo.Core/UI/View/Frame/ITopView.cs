namespace Torrozo.Core.UI.View.Frame
{
    /// <summary>
    /// The bar across the top of the main window; the frame gives it the title to show.
    /// </summary>
    public interface ITopView
    {
        void SetTitle(string title);
    }
}
