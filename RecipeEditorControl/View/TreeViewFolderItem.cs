using System.Windows.Controls;

namespace Torrozo.UI.RecipeEditor.View
{
    /// <summary>
    /// A recipe folder in the recipe tree, holding its folders and recipes as items.
    /// </summary>
    public class TreeViewFolderItem : TreeViewItem
    {
        /// <summary>
        /// The folder's own name, without its parent folders.
        /// </summary>
        public string FolderName { get; private set; }

        public TreeViewFolderItem(string folderName)
        {
            FolderName = folderName;
            Header = folderName;
        }
    }
}
