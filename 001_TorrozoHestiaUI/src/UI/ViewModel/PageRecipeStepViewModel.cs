/*
 * Handles the recipe step page's commands. Each handler turns the bound parameter into a step
 * index and passes it to CopyStep, AddStep, DeleteStep, AddValue or DeleteValue; the copy and add
 * calls also take a bool, true for after and false for before. After a value change, both handlers
 * reload RecipeTreeViewItems and SelectedItemParameters from Wcf.GetRecipeModel() so the page
 * reflects the changed model. Menu items either back up the recipe for editing or discard the
 * changes and fall back to the temporary recipe.
 */
using System;
using System.Windows.Input;
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.UI.Wcf;

namespace UI.ViewModel
{
    public class PageRecipeStepViewModel : PageRecipeViewModelBase<IPageRecipeModel>
    {
        public ICommand CopyBeforeCommand { get; set; }
        public ICommand CopyAfterCommand { get; set; }
        public ICommand AddBeforeCommand { get; set; }
        public ICommand AddAfterCommand { get; set; }
        public ICommand DeleteCommand { get; set; }

        public ICommand AddValueCommand { get; set; }
        public ICommand DeleteValueCommand { get; set; }

        /// <summary>
        /// Every command gets only an execute delegate, with no can-execute check, so each handler
        /// rejects a null parameter itself.
        /// </summary>
        public PageRecipeStepViewModel(IView view) : base(view)
        {
            CopyBeforeCommand = new DelegateCommand<object>(CopyBefore);
            CopyAfterCommand = new DelegateCommand<object>(CopyAfter);
            AddBeforeCommand = new DelegateCommand<object>(AddBefore);
            AddAfterCommand = new DelegateCommand<object>(AddAfter);
            DeleteCommand = new DelegateCommand<object>(DeleteStep);
            AddValueCommand = new DelegateCommand<object>(AddValue);
            DeleteValueCommand = new DelegateCommand<object>(DeleteValue);
            MenuItemExecuteCommand = new DelegateCommand<object>(MenuItemExecuted);
        }

        #region Command

        /// <summary>
        /// Matches on the parameter's string form, and any text other than "EditRecipe" or
        /// "DiscardChange" does nothing. Discarding points both SelectedRecipe and FileName at the
        /// one temporary name from Wcf. It then selects the folder root when one exists.
        /// </summary>
        private void MenuItemExecuted(object obj)
        {
            if (obj == null) return;
            switch (obj.ToString())
            {
                case "EditRecipe":
                    Wcf.UpdateBackupRecipe(_pageModel.SelectedRecipe, _pageModel.RecipeName);
                    break;
                case "DiscardChange":
                    Wcf.CancelModifyRecipe();
                    _pageModel.SelectedRecipe = _pageModel.FileName = Wcf.GetTempRecipeName();
                    if (_pageModel.Folders.Root != null) _pageModel.Folders.Root.IsSelected = true;
                    break;
            }
        }

        /// <summary>
        /// Convert.ToInt32 accepts a boxed number or a numeric string; text that is not a number
        /// throws FormatException.
        /// </summary>
        private void CopyBefore(object obj)
        {
            if (obj != null) CopyStep(Convert.ToInt32(obj), false);
        }

        private void CopyAfter(object obj)
        {
            if (obj != null) CopyStep(Convert.ToInt32(obj), true);
        }

        private void AddBefore(object obj)
        {
            if (obj != null) AddStep(Convert.ToInt32(obj), false);
        }

        private void AddAfter(object obj)
        {
            if (obj != null) AddStep(Convert.ToInt32(obj), true);
        }

        private void DeleteStep(object obj)
        {
            if (obj != null) DeleteStep(Convert.ToInt32(obj));
        }

        /// <summary>
        /// Only the first comma-separated field is used, as a row index. For "3,x", row 3 of
        /// RecipeTreeViewItems is used, and that row's Value is passed as text. An empty first
        /// field returns before anything changes, and the tree and parameters are fetched afresh
        /// after the call.
        /// </summary>
        private void AddValue(object obj)
        {
            if (obj == null) return;
            string[] parameters = obj.ToString().Split(new[] {','});

            if (parameters.Length == 0 || string.IsNullOrEmpty(parameters[0]))
                return;
            AddValue(Convert.ToInt32(parameters[0]),
                Convert.ToString(_pageModel.RecipeTreeViewItems[Convert.ToInt32(parameters[0])].Value));
            _pageModel.RecipeTreeViewItems = Wcf.GetRecipeModel().RecipeTreeViewItems;
            _pageModel.SelectedItemParameters = Wcf.GetRecipeModel().SelectedItemParameters;

        }

        private void DeleteValue(object obj)
        {
            if (obj == null) return;
            string[] parameters = obj.ToString().Split(new[] {','});

            if (parameters.Length == 0 || string.IsNullOrEmpty(parameters[0]))
                return;
            DeleteValue(Convert.ToInt32(parameters[0]),
                Convert.ToString(_pageModel.RecipeTreeViewItems[Convert.ToInt32(parameters[0])].Value));
            _pageModel.RecipeTreeViewItems = Wcf.GetRecipeModel().RecipeTreeViewItems;
            _pageModel.SelectedItemParameters = Wcf.GetRecipeModel().SelectedItemParameters;
        }
        #endregion
    }
}
