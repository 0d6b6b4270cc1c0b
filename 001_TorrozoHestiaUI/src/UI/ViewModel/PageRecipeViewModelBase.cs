using System.Windows.Input;

namespace UI.ViewModel
{
    /// <summary>
    /// Base of the recipe page view models: the page's model, and the editor that step and value
    /// changes go to.
    /// </summary>
    public class PageRecipeViewModelBase<T> where T : IPageRecipeModel
    {
        protected T _pageModel;

        protected PageRecipeViewModelBase(IView view)
        {
            _pageModel = (T)view.PageModel;
            Wcf = view.Editor;
        }

        protected IRecipePageEditor Wcf { get; private set; }

        public ICommand MenuItemExecuteCommand { get; set; }

        protected void CopyStep(int index, bool after)
        {
            Wcf.CopyStep(index, after);
        }

        protected void AddStep(int index, bool after)
        {
            Wcf.AddStep(index, after);
        }

        protected void DeleteStep(int index)
        {
            Wcf.DeleteStep(index);
        }

        protected void AddValue(int index, string value)
        {
            Wcf.AddValue(index, value);
        }

        protected void DeleteValue(int index, string value)
        {
            Wcf.DeleteValue(index, value);
        }
    }
}
