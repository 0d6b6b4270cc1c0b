using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Torrozo.UI.RecipeEditor.ViewModel;

namespace Torrozo.UI.RecipeEditor
{
    /// <summary>
    /// The recipe table editor: a row per parameter of the recipe format, a column per recipe
    /// step, the values editable; out-of-range values are listed below the table.
    /// </summary>
    public partial class RecipeEditorControl : UserControl
    {
        public RecipeEditorControlViewModel ControlViewModel { get; private set; }

        /// <summary>
        /// True when the shown recipe was edited since it was loaded.
        /// </summary>
        public bool IsRecipeModified
        {
            get { return ControlViewModel.IsModified; }
        }

        public RecipeEditorControl()
        {
            InitializeComponent();
            ControlViewModel = new RecipeEditorControlViewModel();
            ControlViewModel.PropertyChanged += ControlViewModel_PropertyChanged;
            gridRoot.DataContext = ControlViewModel;
            BuildColumns();
        }

        /// <summary>
        /// Shows the labels in the culture's language: Chinese for a "zh" culture, else English.
        /// </summary>
        public void UpdateCultureResource(string culture)
        {
            string name = culture != null && culture.StartsWith("zh") ? "zh-CN" : "en-US";
            Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri(string.Format("/RecipeEditorControl;component/Resources/StringResources.{0}.xaml", name), UriKind.Relative)
            });
            BuildColumns();
        }

        /// <summary>
        /// Shows the recipe's barcode for editing.
        /// </summary>
        public void SetEnableBarcode(bool enable)
        {
            panelBarcode.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The user who edits, recorded in the recipe content given back.
        /// </summary>
        public void SetUser(string user)
        {
            ControlViewModel.User = user;
        }

        private void ControlViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Rows")
                BuildColumns();
        }

        private void BuildColumns()
        {
            dataGridRecipe.Columns.Clear();
            dataGridRecipe.Columns.Add(new DataGridTextColumn { Header = FindResource("RecipeEditorCatalog"), Binding = new Binding("CatalogName"), IsReadOnly = true });
            dataGridRecipe.Columns.Add(new DataGridTextColumn { Header = FindResource("RecipeEditorGroup"), Binding = new Binding("GroupName"), IsReadOnly = true });
            dataGridRecipe.Columns.Add(new DataGridTextColumn { Header = FindResource("RecipeEditorParameter"), Binding = new Binding("DisplayName"), IsReadOnly = true });
            for (int i = 0; i < ControlViewModel.StepCount; i++)
            {
                dataGridRecipe.Columns.Add(new DataGridTextColumn
                {
                    Header = string.Format((string)FindResource("RecipeEditorStep"), i + 1),
                    Binding = new Binding(string.Format("Values[{0}]", i)),
                });
            }
            if (ControlViewModel.CurrentStepNo >= 0 && ControlViewModel.CurrentStepNo < ControlViewModel.StepCount && ControlViewModel.Rows.Count > 0)
                dataGridRecipe.ScrollIntoView(ControlViewModel.Rows.First(), dataGridRecipe.Columns[3 + ControlViewModel.CurrentStepNo]);
        }
    }
}
