namespace UI.ViewModel
{
    /// <summary>
    /// The editing of the open recipe that a recipe page hands on: backup and discard, and the
    /// step and value changes by item index.
    /// </summary>
    public interface IRecipePageEditor
    {
        void UpdateBackupRecipe(string selectedRecipe, string recipeName);

        void CancelModifyRecipe();

        string GetTempRecipeName();

        IPageRecipeModel GetRecipeModel();

        void CopyStep(int index, bool after);

        void AddStep(int index, bool after);

        void DeleteStep(int index);

        void AddValue(int index, string value);

        void DeleteValue(int index, string value);
    }
}
