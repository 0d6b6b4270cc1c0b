using System.Collections.ObjectModel;

namespace Torrozo.UI.RecipeEditor.ViewModel
{
    /// <summary>
    /// One parameter of the recipe format (a Step of /TableRecipeFormat/Catalog/Group) with its
    /// value in each recipe step. The catalog and group names are given on the first row of each
    /// only, as the table shows them.
    /// </summary>
    public class RecipeParameterRow
    {
        public string CatalogName { get; set; }

        public string GroupName { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// The name of the recipe step's attribute that holds the value.
        /// </summary>
        public string ControlName { get; set; }

        /// <summary>
        /// The bounds of a numeric value, or null where the format gives none.
        /// </summary>
        public double? Min { get; set; }

        public double? Max { get; set; }

        /// <summary>
        /// The value in each step, by step index.
        /// </summary>
        public ObservableCollection<string> Values { get; private set; }

        public RecipeParameterRow()
        {
            Values = new ObservableCollection<string>();
        }
    }
}
