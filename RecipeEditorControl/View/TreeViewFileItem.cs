using System.Windows.Controls;

namespace Torrozo.UI.RecipeEditor.View
{
    /// <summary>
    /// A recipe in the recipe tree: it shows the name after the last '\' of the full name.
    /// </summary>
    public class TreeViewFileItem : TreeViewItem
    {
        /// <summary>
        /// The recipe's full name, folders and '\' included.
        /// </summary>
        public string FileName { get; private set; }

        public TreeViewFileItem(string fileName)
        {
            FileName = fileName;
            Header = fileName.Substring(fileName.LastIndexOf('\\') + 1);
        }
    }
}
