namespace UI.ViewModel
{
    /// <summary>
    /// A recipe page: the model it shows and the recipe editing it goes through.
    /// </summary>
    public interface IView
    {
        IPageRecipeModel PageModel { get; }

        IRecipePageEditor Editor { get; }
    }
}
