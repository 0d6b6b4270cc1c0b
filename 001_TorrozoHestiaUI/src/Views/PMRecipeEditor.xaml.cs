/*
 * Hosts a recipe editor for the PM module: a tree of recipe files and folders beside a table grid
 * that edits the selected recipe. The tree is rebuilt from an XML list supplied by the view model.
 * Each node keeps its full backslash-separated path in Tag, and the context-menu handlers read
 * that path back to create, import, export, copy, rename or delete through the view model.
 * Selecting a file loads its text into the grid, and saving writes the grid's content back and
 * reloads it. The permission read on load disables editing for read-only users and gates every
 * context menu to Execute.
 */
using Torrozo.Core.Account;
using Torrozo.Core.RT.Log;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Jet.UI;
using Torrozo.UI.RecipeEditor.View;
using ExcelLibrary.SpreadSheet;
using Hestia.UI.ViewModel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using MessageBox = System.Windows.MessageBox;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// Interaction logic for PMRecipeEditor.xaml
    /// </summary>
    public partial class PMRecipeEditor : UserControl
    {
        /// <summary>
        /// Culture name last pushed to the grid. It starts null, so the first Loaded always applies
        /// the thread's culture. CultureChanged keeps it current so a later Loaded skips a repeated
        /// update.
        /// </summary>
        private string _culture;
        /// <summary>
        /// The single view model, created in the constructor and also used as DataContext; every
        /// list, load, save, rename and delete call in this control goes through it.
        /// </summary>
        private RecipeEditorViewModel _viewModel;
        /// <summary>
        /// Read on each Loaded. The right-click handlers build menus only when it is Execute, and
        /// Read disables the editing controls.
        /// </summary>
        private ViewPermission _permission;

        /// <summary>
        /// Binds the view model to the PM module by passing the enum member's name, and subscribes
        /// once to the application-wide culture event. The per-showing setup (culture,
        /// configuration, user, tree and permission) runs in Loaded instead, so it repeats each
        /// time the control is shown.
        /// </summary>
        public PMRecipeEditor()
        {
            InitializeComponent();
            DataContext = _viewModel = new RecipeEditorViewModel(new UiRecipeManager(), ModuleName.PM.ToString());

            Loaded += RecipeEditorView_Loaded;
            Unloaded += RecipeEditorView_Unloaded;
            Singleton<UiApplication>.Instance.CultureChanged += CultureChanged;
        }

        /// <summary>
        /// Called by the application when the culture switches. Storing the new name first lets the
        /// next Loaded compare against it and skip reapplying the same resources.
        /// </summary>
        private void CultureChanged(string s)
        {
            _culture = s;
            tableRecipeGrid.UpdateCultureResource(s);
        }

        /// <summary>
        /// Walks parent links in the visual tree from the clicked element until it reaches an
        /// element whose runtime type is exactly T; a subclass of T does not match. It returns null
        /// when the walk passes the root without a match, and the right-click handler uses that
        /// null to try the next node type.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        private void RecipeEditorView_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void RecipeEditorView_Loaded(object sender, RoutedEventArgs e)
        {
            // Culture resources are reapplied only when the thread's culture differs from the one
            // the grid last received; on the first load _culture is null, so this branch always
            // runs.
            if (_culture != Thread.CurrentThread.CurrentCulture.Name)
            {
                _culture = Thread.CurrentThread.CurrentCulture.Name;
                tableRecipeGrid.UpdateCultureResource(_culture);
            }
            // Configuration is refreshed before the barcode flag is read, so the grid receives the
            // current IsBarcodeEnabled value.
            _viewModel.UpdateAllConfig();
            tableRecipeGrid.SetEnableBarcode(_viewModel.IsBarcodeEnabled);
            tableRecipeGrid.SetUser(Singleton<UiApplication>.Instance.CurrentUserName);
            // The tree is rebuilt on every load, so recipes added or removed elsewhere appear when
            // the view is shown again.
            UpdateRecipeFileList();

            // The control's Name is assigned before the permission lookup, which is given this
            // control.
            Name = "recipeEditor";
            _permission = UserControlExtender.GetPermission(this);

            // Read disables reloading, the grid and saving. Execute and any other value leave the
            // controls as they are.
            switch (_permission)
            {
                case ViewPermission.Read:
                    buttonReloadTableRecipe.IsEnabled = false;
                    tableRecipeGrid.IsEnabled = false;
                    buttonSaveTableRecipe.IsEnabled = false;

                    break;
                case ViewPermission.Execute:
                    break;
                default:
                    break;
            }
        }


        #region Tree View functions
        /// <summary>
        /// Runs on every tree selection change, including selection of folder nodes. If the grid
        /// holds unsaved edits, a save prompt comes first. The new recipe is then loaded only if
        /// the answer is No, or if it is Yes and the save succeeds.
        /// </summary>
        private void treeViewRcpList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (tableRecipeGrid.IsRecipeModified)
            {
                // The prompt text is a localized format string filled with the current recipe
                // name. It is a YesNo box, so only the Yes and No branches are expected.
                switch (MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgSaveCurrentRecipe"].ToString(), _viewModel.CurrentRecipeName),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    case MessageBoxResult.Yes:
                        // A refused or failed save puts the selection back on the previous node
                        // and returns before anything is loaded, so the edited content stays in
                        // the grid.
                        if (!SaveRecipe())
                        {
                            TreeViewFileItem oldNode = e.OldValue as TreeViewFileItem;
                            if (oldNode != null)
                                oldNode.IsSelected = true;
                            return;
                        }
                        else
                        {
                            // After a successful save the new node is marked selected again, and
                            // loading continues below.
                            TreeViewFileItem newNode = e.NewValue as TreeViewFileItem;
                            if (newNode != null)
                                newNode.IsSelected = true;
                        }
                        break;
                    case MessageBoxResult.No:
                        TreeViewFileItem newNodeNo = e.NewValue as TreeViewFileItem;
                        if (newNodeNo != null)
                            newNodeNo.IsSelected = true;
                        break;
                    default:
                        break;
                }
            }

            // Folder nodes are not TreeViewFileItem, so selecting a folder stops here and the grid
            // keeps its current recipe.
            TreeViewFileItem selectedNode = e.NewValue as TreeViewFileItem;
            if (selectedNode == null)
                return;
            try
            {
                // The current name is updated before the load. SaveRecipe and the reload button
                // both use it to address the stored recipe.
                _viewModel.CurrentRecipeName = selectedNode.FileName;
                string content = _viewModel.LoadRecipe(selectedNode.FileName);
                tableRecipeGrid.ControlViewModel.LoadRecipe(_viewModel.RecipeFormat, content, -1);
            }
            catch (Exception ex)
            {
                // Any load or parse failure is logged and shown with the exception text, and the
                // selection stays on the new node.
                LOG.Write(ex);
                MessageBox.Show(ex.Message,
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Saves the grid's content under CurrentRecipeName and returns whether the recipe is now
        /// stored. If the grid reports validation errors, a warning is shown and only Yes saves
        /// anyway; No and Cancel return false without saving. The selection handler acts on the
        /// result, and the save button ignores it.
        /// </summary>
        private bool SaveRecipe()
        {
            bool res = true;
            try
            {
                // Short-circuits: with no errors the warning is never shown and the save goes
                // ahead.
                if (tableRecipeGrid.ControlViewModel.Errors.Count <= 0 ||
                    MessageBox.Show(Application.Current.Resources["GlobalLableMsgRecipeSaveInfo"].ToString(),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.YesNoCancel, MessageBoxImage.Warning)
                    == MessageBoxResult.Yes)
                {
                    // After a successful save, the grid is reloaded from the stored text, so it
                    // shows what the view model stored rather than its in-memory edits.
                    res = _viewModel.SaveRecipe(_viewModel.CurrentRecipeName, tableRecipeGrid.ControlViewModel.GetRecipeContentString());
                    if (res)
                    {
                        // Dispatcher.Invoke runs the reload synchronously on the grid's thread.
                        // Called from the UI thread, it finishes before SaveRecipe returns.
                        tableRecipeGrid.Dispatcher.Invoke(() =>
                        {
                            tableRecipeGrid.ControlViewModel.LoadRecipe(_viewModel.RecipeFormat, _viewModel.LoadRecipe(_viewModel.CurrentRecipeName), -1);
                        });
                    }
                }
                else
                {
                    res = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from either the save or the reload are logged, reported with a
                // generic message and turned into false.
                LOG.Write(ex);
                MessageBox.Show(Application.Current.Resources["GlobalLableMsgRecipeSaveException"].ToString(),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                res = false;
            }
            return res;
        }

        /// <summary>
        /// A right-click on the tree, for users with Execute permission, gives it root-level
        /// actions. Each item's Tag is a single backslash, the root path that the click handlers
        /// join to the typed name with another backslash. For example, a new recipe r1 becomes \\r1
        /// (two leading backslashes), which SelectRecipe later splits back to r1.
        /// </summary>
        private void treeViewRcpList_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_permission != ViewPermission.Execute)
                return;

            // A new ContextMenu is built on each right-click, replacing the menu from any earlier
            // click.
            treeViewRcpList.ContextMenu = new ContextMenu();
            MenuItem menuItem = new MenuItem();

            menuItem = new MenuItem();
            menuItem.Tag = @"\";
            menuItem.Click += new RoutedEventHandler(menuItem_MouseClick_CreateRecipe);
            menuItem.Header = Application.Current.Resources["GlobalLableMenuNewRecipe"];
            treeViewRcpList.ContextMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Tag = @"\";
            menuItem.Click += new RoutedEventHandler(menuItem_MouseClick_ImportRecipe);
            menuItem.Header = Application.Current.Resources["GlobalLableMenuImportRecipe"];
            treeViewRcpList.ContextMenu.Items.Add(menuItem);

            treeViewRcpList.ContextMenu.Items.Add(new Separator());

            menuItem = new MenuItem();
            menuItem.Tag = @"\";
            menuItem.Click += new RoutedEventHandler(menuItem_MouseClick_CreateFolder);
            menuItem.Header = Application.Current.Resources["GlobalLableMenuNewFolder"];
            treeViewRcpList.ContextMenu.Items.Add(menuItem);

            treeViewRcpList.ContextMenu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// A right-click on a node builds a menu that depends on the node's exact type, found by
        /// walking up from the clicked element. The node is focused and selected first, which
        /// raises the selection handler, so a file node is loaded into the grid before its menu
        /// opens. Every menu item's Tag is the node's Tag, its full stored path.
        /// </summary>
        private void TreeViewItem_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_permission != ViewPermission.Execute)
                return;

            // File nodes get export, Excel export, save as, rename and delete. Returning
            // afterwards keeps the folder check below from running.
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewFileItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                treeViewItem.IsSelected = true;

                treeViewItem.ContextMenu = new ContextMenu();
                MenuItem menuItemRecipe = null;

                menuItemRecipe = new MenuItem();
                menuItemRecipe.Tag = treeViewItem.Tag as string;
                menuItemRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_ExportRecipe);
                menuItemRecipe.Header = Application.Current.Resources["GlobalLableMenuExportRecipe"];
                treeViewItem.ContextMenu.Items.Add(menuItemRecipe);

                menuItemRecipe = new MenuItem();
                menuItemRecipe.Tag = treeViewItem.Tag as string;
                menuItemRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_ExportExcel);
                menuItemRecipe.Header = Application.Current.Resources["GlobalLableMenuExportRecipeAsExcel"];
                treeViewItem.ContextMenu.Items.Add(menuItemRecipe);

                menuItemRecipe = new MenuItem();
                menuItemRecipe.Tag = treeViewItem.Tag as string;
                menuItemRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_SaveAs);
                menuItemRecipe.Header = Application.Current.Resources["GlobalLableMenuSaveAs"];
                treeViewItem.ContextMenu.Items.Add(menuItemRecipe);

                menuItemRecipe = new MenuItem();
                menuItemRecipe.Tag = treeViewItem.Tag as string;
                menuItemRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_RenameRecipe);
                menuItemRecipe.Header = Application.Current.Resources["GlobalLableMenuRenameRecipe"];
                treeViewItem.ContextMenu.Items.Add(menuItemRecipe);

                menuItemRecipe = new MenuItem();
                menuItemRecipe.Tag = treeViewItem.Tag as string;
                menuItemRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_DeleteRecipe);
                menuItemRecipe.Header = Application.Current.Resources["GlobalLableMenuDeleteRecipe"];
                treeViewItem.ContextMenu.Items.Add(menuItemRecipe);

                treeViewItem.ContextMenu.Visibility = Visibility.Visible;
                return;
            }

            // Folder nodes get new recipe, import and new folder actions scoped to the folder's
            // path, plus rename and delete for the folder itself.
            treeViewItem = VisualUpwardSearch<TreeViewFolderItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                treeViewItem.IsSelected = true;

                treeViewItem.ContextMenu = new ContextMenu();
                MenuItem menuItemFolderRecipe = null;

                menuItemFolderRecipe = new MenuItem();
                menuItemFolderRecipe.Tag = treeViewItem.Tag as string;
                menuItemFolderRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_CreateRecipe);
                menuItemFolderRecipe.Header = Application.Current.Resources["GlobalLableMenuNewRecipe"];
                treeViewItem.ContextMenu.Items.Add(menuItemFolderRecipe);

                menuItemFolderRecipe = new MenuItem();
                menuItemFolderRecipe.Tag = treeViewItem.Tag as string;
                menuItemFolderRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_ImportRecipe);
                menuItemFolderRecipe.Header = Application.Current.Resources["GlobalLableMenuImportRecipe"];
                treeViewItem.ContextMenu.Items.Add(menuItemFolderRecipe);

                treeViewItem.ContextMenu.Items.Add(new Separator());

                menuItemFolderRecipe = new MenuItem();
                menuItemFolderRecipe.Tag = treeViewItem.Tag as string;
                menuItemFolderRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_CreateFolder);
                menuItemFolderRecipe.Header = Application.Current.Resources["GlobalLableMenuNewFolder"];
                treeViewItem.ContextMenu.Items.Add(menuItemFolderRecipe);

                menuItemFolderRecipe = new MenuItem();
                menuItemFolderRecipe.Tag = treeViewItem.Tag as string;
                menuItemFolderRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_RenameFolder);
                menuItemFolderRecipe.Header = Application.Current.Resources["GlobalLableMenuRenameFolder"];
                treeViewItem.ContextMenu.Items.Add(menuItemFolderRecipe);

                menuItemFolderRecipe = new MenuItem();
                menuItemFolderRecipe.Tag = treeViewItem.Tag as string;
                menuItemFolderRecipe.Click += new RoutedEventHandler(menuItem_MouseClick_DeleteFolder);
                menuItemFolderRecipe.Header = Application.Current.Resources["GlobalLableMenuDeleteFolder"];
                treeViewItem.ContextMenu.Items.Add(menuItemFolderRecipe);

                treeViewItem.ContextMenu.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region Recipe code functions
        /// <summary>
        /// Discards grid edits by reloading the stored content of the current recipe. Only Yes
        /// proceeds; No and Cancel leave the grid untouched.
        /// </summary>
        private void buttonCodeReload_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Application.Current.Resources["GlobalLableMsgRecipeReloadInfo"].ToString(),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.YesNoCancel)
                == MessageBoxResult.Yes)
            {
                tableRecipeGrid.Dispatcher.Invoke(() =>
                {
                    tableRecipeGrid.ControlViewModel.LoadRecipe(_viewModel.RecipeFormat, _viewModel.LoadRecipe(_viewModel.CurrentRecipeName), -1);
                });
            }
        }

        /// <summary>
        /// The result is not needed here, because SaveRecipe reports failures itself.
        /// </summary>
        private void buttonCodeSave_Click(object sender, RoutedEventArgs e)
        {
            SaveRecipe();
        }
        #endregion

        #region Auxiliary functions
        /// <summary>
        /// Selects and reveals a recipe node by its stored path after the tree has been rebuilt.
        /// Empty segments are dropped, so \\A\r1 with two leading backslashes splits into A and r1
        /// and is rejoined as A\r1. An empty or separator-only name leaves paths empty, so indexing
        /// the last entry throws and the exception is only logged.
        /// </summary>
        private void SelectRecipe(string recipeName)
        {
            try
            {
                string[] paths = recipeName.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                string fileName = "";
                for (int i = 0; i < paths.Length - 1; i++)
                    fileName += paths[i] + "\\";
                fileName += paths[paths.Length - 1];

                selectRecipe(treeViewRcpList, paths, 0, fileName);
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
            }
        }
        /// <summary>
        /// A recursive helper that descends one folder level per path segment. At the last segment
        /// it selects the file whose FileName equals the rejoined path. Otherwise it expands the
        /// folder named by the current segment and recurses into the first match only. When no
        /// folder matches a segment, no node is selected. Every return is null.
        /// </summary>
        private ItemsControl selectRecipe(ItemsControl currentNode, string[] paths, int index, string fileName)
        {
            if (currentNode == null)
                return null;
            if (index == paths.Length - 1)
            {
                foreach (var item in currentNode.Items)
                {
                    TreeViewFileItem file = item as TreeViewFileItem;
                    if (file != null && file.FileName == fileName)
                    {
                        file.IsSelected = true;
                        return null;
                    }
                }
            }
            foreach (var item in currentNode.Items)
            {
                TreeViewFolderItem folder = item as TreeViewFolderItem;
                if (folder != null && folder.FolderName == paths[index])
                {
                    folder.IsExpanded = true;
                    selectRecipe(folder, paths, index + 1, fileName);
                    break;
                }
            }

            return null;
        }
        #endregion

        #region Tree View Methods
        /// <summary>
        /// Replaces the entire tree with the view model's current list, which loses all expansion
        /// and selection. Callers that want a node visible again call SelectRecipe afterwards.
        /// </summary>
        private void UpdateRecipeFileList()
        {
            XmlDocument xmlDocs = new XmlDocument();
            xmlDocs.LoadXml(_viewModel.GetXmlRecipeList());
            // The XML is parsed before the tree is cleared, so malformed list text throws while
            // the old tree is still shown.
            treeViewRcpList.Items.Clear();
            CreateTreeViewItems(xmlDocs.DocumentElement, treeViewRcpList);
        }

        /// <summary>
        /// Mirrors the XML list recursively. File elements become leaf nodes, and Folder elements
        /// become collapsed folder nodes, each filled with its own children before it is added. The
        /// foreach casts each child node to XmlElement, so the list is read as elements only, and
        /// element names other than File and Folder are skipped.
        /// </summary>
        private void CreateTreeViewItems(XmlElement curElementNode, ItemsControl itemsControl)
        {
            foreach (XmlElement eachElementNode in curElementNode.ChildNodes)
            {
                if (eachElementNode.Name == "File")
                {
                    // Name holds the recipe's full path. For example, Etch\Sub\r1 gives the
                    // tooltip r1, while the node and its Tag receive the full path that later keys
                    // loading and context actions. A name with no backslash is used whole, since
                    // LastIndexOf returns -1.
                    string recipeName = eachElementNode.Attributes["Name"].Value;
                    recipeName = recipeName.Substring(recipeName.LastIndexOf('\\') + 1);
                    TreeViewFileItem fileItem = new TreeViewFileItem(eachElementNode.Attributes["Name"].Value);
                    fileItem.Tag = eachElementNode.Attributes["Name"].Value;
                    fileItem.ToolTip = recipeName;
                    itemsControl.Items.Add(fileItem);
                }
                else if (eachElementNode.Name == "Folder")
                {
                    // Folders display only their last segment but keep the full path in Tag for
                    // the context-menu handlers.
                    string folderName = eachElementNode.Attributes["Name"].Value;
                    folderName = folderName.Substring(folderName.LastIndexOf('\\') + 1);
                    TreeViewFolderItem folderItem = new TreeViewFolderItem(folderName);
                    folderItem.Tag = eachElementNode.Attributes["Name"].Value;
                    CreateTreeViewItems(eachElementNode, folderItem);
                    folderItem.IsExpanded = false;
                    itemsControl.Items.Add(folderItem);
                }
            }
        }

        #endregion

        #region Context Menu Mouse Clicks

        /// <summary>
        /// Copies the clicked recipe under a name typed into a dialog prefilled with the source's
        /// full path. The copy is made from the stored content of the source, not from the grid, so
        /// unsaved edits are not included. On success, the tree is rebuilt and the copy selected.
        /// </summary>
        private void menuItem_MouseClick_SaveAs(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                string recipeName = menuItem.Tag as string;
                RecipeNameInputDlg dlg = new RecipeNameInputDlg(Application.Current.Resources["GlobalLableMsgInputRecipeName"].ToString())
                {
                    InputText = recipeName,
                    Owner = Application.Current.MainWindow
                };
                if (dlg.ShowDialog() == true)
                {
                    recipeName = dlg.InputText;
                    // menuItem.Tag still holds the source path here, since recipeName now holds
                    // the typed name.
                    if (_viewModel.SaveAsRecipe(recipeName, _viewModel.LoadRecipe(menuItem.Tag as string)))
                    {
                        UpdateRecipeFileList();
                        SelectRecipe(recipeName);
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeSaveAsFailed"].ToString(), recipeName),
                            Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeSaveAsException"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Creates a folder at the clicked node's path (or the root backslash) joined with the
        /// typed name. The selected file node is captured before the rebuild, which discards all
        /// nodes, and is reselected by its path afterwards. A selected folder is not captured, so
        /// nothing is restored in that case.
        /// </summary>
        private void menuItem_MouseClick_CreateFolder(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                string recipePath = menuItem.Tag as string;
                TreeViewFileItem selectedItem = treeViewRcpList.SelectedItem as TreeViewFileItem;
                RecipeNameInputDlg dlg = new RecipeNameInputDlg(Application.Current.Resources["GlobalLableMsgInputFolderName"].ToString())
                {
                    Owner = Application.Current.MainWindow
                };
                if (dlg.ShowDialog() == true)
                {
                    // With the root Tag, the joined path starts with two backslashes, and the view
                    // model receives it as is.
                    _viewModel.CreateFolder(recipePath + "\\" + dlg.InputText);
                    UpdateRecipeFileList();
                    if (selectedItem != null)
                        SelectRecipe(selectedItem.FileName);
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeFolderNewFailed"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString());
            }
        }

        /// <summary>
        /// Creates a recipe by saving the view model's template content under the clicked path
        /// joined with the typed name, then rebuilds the tree and selects the new recipe. A false
        /// result from SaveAsRecipe only shows a warning and leaves the tree as it was.
        /// </summary>
        private void menuItem_MouseClick_CreateRecipe(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                string recipePath = menuItem.Tag as string;
                RecipeNameInputDlg dlg = new RecipeNameInputDlg(Application.Current.Resources["GlobalLableMsgInputRecipeName"].ToString())
                {
                    Owner = Application.Current.MainWindow
                };
                if (dlg.ShowDialog() == true)
                {
                    string recipeName = recipePath + "\\" + dlg.InputText;
                    if (!_viewModel.SaveAsRecipe(recipeName, _viewModel.RecipeTemplate))
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeCreateFailed"].ToString(), recipeName),
                            Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        UpdateRecipeFileList();
                        SelectRecipe(recipePath + "\\" + dlg.InputText);
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeCreateException"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Asks for confirmation showing the full folder path, deletes the folder through the view
        /// model, rebuilds the tree and reselects the previously selected file by path. If that
        /// file was inside the deleted folder, SelectRecipe finds no match and nothing is selected.
        /// </summary>
        private void menuItem_MouseClick_DeleteFolder(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                TreeViewFileItem selectedItem = treeViewRcpList.SelectedItem as TreeViewFileItem;
                string recipePath = menuItem.Tag as string;
                if (MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeDeleteFolderInfo"].ToString(), recipePath),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    _viewModel.DeleteFolder(recipePath);
                    UpdateRecipeFileList();
                    if (selectedItem != null)
                        SelectRecipe(selectedItem.FileName);
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeDeleteFolderException"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Renames the folder at the clicked path, keeping its parent. For Etch\Old the last
        /// backslash is at 4, so the old name is Old and the parent is Etch, and typing New
        /// produces Etch\New. With no backslash the parent is empty, and the new path is a
        /// backslash followed by the name.
        /// </summary>
        private void menuItem_MouseClick_RenameFolder(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                string recipePath = menuItem.Tag as string;
                int index = recipePath.LastIndexOf('\\');
                string oldFolderName = recipePath.Substring(index + 1);
                RecipeNameInputDlg dlg = new RecipeNameInputDlg(string.Format(Application.Current.Resources["GlobalLableMsgRecipeRenameFolderInfo"].ToString(), oldFolderName),
                    Application.Current.Resources["GlobalLableMsgInputFolderName"].ToString())
                {
                    Owner = Application.Current.MainWindow
                };
                if (dlg.ShowDialog() == true)
                {
                    string dir = index == -1 ? "" : recipePath.Substring(0, index);
                    // A false result from RenameFolder only warns. On success, the tree is rebuilt
                    // but no node is reselected.
                    if (!_viewModel.RenameFolder(recipePath, dir + "\\" + dlg.InputText))
                    {
                        MessageBox.Show(Application.Current.Resources["GlobalLableMsgRecipeRenameFolderFailed"].ToString(),
                            Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        UpdateRecipeFileList();
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeRenameFolderException"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Imports an external .rcp file into the clicked folder. The file is read whole, and a
        /// name is requested, prefilled from the file name. The content is then parsed as XML, and
        /// its root RecipeVersion attribute is overwritten with the current version before saving.
        /// Text that is not well-formed XML throws at parsing and goes to the catch below, so
        /// nothing is saved.
        /// </summary>
        private void menuItem_MouseClick_ImportRecipe(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                string recipePath = menuItem.Tag as string;

                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = ".rcp";
                dlg.Filter = "Recipe file (.rcp)|*.rcp";
                if (dlg.ShowDialog() == true)
                {
                    using (StreamReader sw = new StreamReader(dlg.FileName))
                    {
                        string recipe = sw.ReadToEnd();
                        RecipeNameInputDlg dlgFileName = new RecipeNameInputDlg(Application.Current.Resources["GlobalLableMsgRecipeImportInfo"].ToString(),
                            Application.Current.Resources["GlobalLableMsgInputRecipeName"].ToString()) { Owner = Application.Current.MainWindow };
                        // SafeFileName carries no directory, so choosing MyRecipe.rcp from any
                        // folder suggests MyRecipe.
                        dlgFileName.InputText = Path.GetFileNameWithoutExtension(dlg.SafeFileName);
                        if (dlgFileName.ShowDialog() == true)
                        {
                            string fileName = (menuItem.Tag as string) + "\\" + dlgFileName.InputText;
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.LoadXml(recipe);

                            //rewrite recipe version to current recipe version
                            xmlDocument.DocumentElement.SetAttribute("RecipeVersion", _viewModel.RecipeVersion());

                            // OuterXml is what gets saved, so the stored text is the reserialized
                            // document rather than the file's original text.
                            if (!_viewModel.SaveAsRecipe(fileName, xmlDocument.OuterXml))
                            {
                                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeImportFailed"].ToString(), fileName),
                                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else
                            {
                                UpdateRecipeFileList();
                                SelectRecipe((menuItem.Tag as string) + "\\" + dlgFileName.InputText);
                            }
                        }
                        sw.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeImportException"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The confirmation shows only the last path segment, but the delete uses the full path in
        /// Tag. For Etch\r1 the backslash is at 4, the start moves to 5 and the prompt shows r1.
        /// With no backslash, LastIndexOf gives -1, the start becomes 0 and the whole name is
        /// shown. The tree is rebuilt, and nothing is reselected.
        /// </summary>
        private void menuItem_MouseClick_DeleteRecipe(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                string recipeName = menuItem.Tag as string;
                int index = recipeName.LastIndexOf("\\");
                if (index < 0) index = 0;
                else index++;
                recipeName = recipeName.Substring(index);
                if (MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeDeleteInfo"].ToString(), recipeName),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    _viewModel.DeleteRecipe(menuItem.Tag as string);
                    UpdateRecipeFileList();
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeDeleteException"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Renames a recipe within its own folder, with the dialog prefilled with the last segment.
        /// For Etch\r1, typing r2 gives Etch\r2, while a path with no backslash is replaced by the
        /// typed text alone. On success the tree is rebuilt and the renamed recipe selected; a
        /// false result only warns.
        /// </summary>
        private void menuItem_MouseClick_RenameRecipe(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                string recipePath = menuItem.Tag as string;
                int index = recipePath.LastIndexOf('\\');
                string recipeName = recipePath.Substring(index + 1);
                TreeViewItem selectedItem = treeViewRcpList.SelectedItem as TreeViewItem;
                RecipeNameInputDlg dlg = new RecipeNameInputDlg(string.Format(Application.Current.Resources["GlobalLableMsgRecipeRenameInfo"].ToString(), recipeName),
                    Application.Current.Resources["GlobalLableMsgInputRecipeName"].ToString())
                {
                    InputText = recipeName,
                    Owner = Application.Current.MainWindow
                };
                if (dlg.ShowDialog() == true)
                {
                    string newRecipeName = index == -1 ? dlg.InputText : recipePath.Substring(0, index) + "\\" + dlg.InputText;
                    bool rename = _viewModel.RenameRecipe(recipePath, newRecipeName);
                    if (rename)
                    {
                        UpdateRecipeFileList();
                        SelectRecipe(newRecipeName);
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeRenameFailed"].ToString(), newRecipeName),
                            Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeRenameException"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the stored text of the clicked recipe, not the grid's edits, to a file the user
        /// picks. The suggested file name is the path's last segment.
        /// </summary>
        private void menuItem_MouseClick_ExportRecipe(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                string recipeName = menuItem.Tag as string;
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = recipeName.Substring(recipeName.LastIndexOf('\\') + 1);
                dlg.DefaultExt = ".rcp";
                dlg.Filter = Application.Current.Resources["GlobalLableMsgRecipeExportFilter"].ToString();
                if (dlg.ShowDialog() == true)
                {
                    // StreamWriter without an encoding argument writes UTF-8 and creates or
                    // overwrites the chosen file.
                    using (StreamWriter sw = new StreamWriter(dlg.FileName))
                    {
                        sw.Write(_viewModel.LoadRecipe(recipeName));
                        sw.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
                MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeExportFailed"].ToString(), ex.Message),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Exports the clicked recipe to an .xls sheet. The save dialog runs on the UI thread. The
        /// export then runs in a Task that reports success or failure through a message box shown
        /// from that task. An existing file at the target is deleted before the sheet is built, so
        /// a failure after that point leaves no file there.
        /// </summary>
        private void menuItem_MouseClick_ExportExcel(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            string recipeName = menuItem.Tag as string;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = recipeName.Substring(recipeName.LastIndexOf('\\') + 1);
            dlg.DefaultExt = ".xls";
            dlg.Filter = Application.Current.Resources["GlobalLableMsgRecipeExportExcelFilter"].ToString();
            if (dlg.ShowDialog() != true)
                return;
            string fileName = dlg.FileName;

            //Use a Task to write Excel in a separate thread to avoid UI dead lock in main thread
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Two inputs are combined: the format, which names catalogs, groups and steps
                    // and defines the rows, and the recipe data, whose steps define the columns.
                    string xmlRecipeData = _viewModel.LoadRecipe(recipeName);

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(_viewModel.RecipeFormat);

                    if (File.Exists(fileName))
                        File.Delete(fileName);

                    Workbook workbook = new Workbook();
                    Worksheet worksheet = new Worksheet("First Sheet");
                    // Rows come from the format. Column 0 holds catalog names, column 1 group
                    // names and column 2 one step name per row, starting at row 1. l and j advance
                    // by step counts, so each label sits on the row of its first step. Example:
                    // catalog A with group G1 of two steps and G2 of one step puts A and G1 on row
                    // 1, G2 on row 3, steps on rows 1 to 3 and the next catalog on row 4.
                    XmlNodeList catalogs = doc.SelectNodes("/TableRecipeFormat/Catalog");
                    int j = 0;
                    int k = 0;
                    int l = 0;
                    System.Collections.Generic.List<string> controlNames = new System.Collections.Generic.List<string>();
                    foreach (XmlElement catalog in catalogs)
                    {
                        XmlNodeList statisNumber = catalog.SelectNodes("Group/Step");
                        string catalogName = catalog.Attributes["DisplayName"].Value;
                        worksheet.Cells[l + 1, 0] = new Cell(catalogName);
                        l += statisNumber.Count;
                        XmlNodeList groups = catalog.SelectNodes("Group");
                        foreach (XmlElement group in groups)
                        {
                            XmlNodeList steps = group.SelectNodes("Step");
                            string groupName = group.Attributes["DisplayName"].Value;
                            worksheet.Cells[j + 1, 1] = new Cell(groupName);
                            j += steps.Count;
                            foreach (XmlElement step in steps)
                            {
                                string stepName = step.Attributes["DisplayName"].Value;
                                worksheet.Cells[k + 1, 2] = new Cell(stepName);
                                // controlNames keeps the same order as the step rows, so entry m
                                // later fills row m + 1.
                                controlNames.Add(step.Attributes["ControlName"].Value);
                                k++;
                            }
                        }
                    }

                    XmlDocument doc1 = new XmlDocument();
                    doc1.LoadXml(xmlRecipeData);

                    // Each Step in the data becomes one column, the first at column 3. Its
                    // attributes, plus those of its children and grandchildren, are merged into
                    // one name-to-value map. Dictionary.Add throws on a repeated name, which ends
                    // the export through the catch.
                    XmlNodeList nodeLists1 = doc1.SelectNodes("/TableRecipeData/Step");
                    for (int i = 0; i < nodeLists1.Count; i++)
                    {
                        Dictionary<string, string> numbers = new Dictionary<string, string>();
                        foreach (XmlAttribute attri in (nodeLists1[i] as XmlElement).Attributes)
                        {
                            numbers.Add(attri.Name, attri.Value);
                        }
                        foreach (XmlElement element in nodeLists1[i].ChildNodes)
                        {
                            foreach (XmlAttribute attri1 in element.Attributes)
                            {
                                numbers.Add(attri1.Name, attri1.Value);
                            }
                            foreach (XmlElement element1 in element.ChildNodes)
                            {
                                foreach (XmlAttribute attri1 in element1.Attributes)
                                {
                                    numbers.Add(attri1.Name, attri1.Value);
                                }
                            }
                        }
                        long count = numbers.LongCount();
                        // The recipe name goes into row 0 of column 3, which is the first step's
                        // column. It is rewritten with the same value for each step.
                        worksheet.Cells[0, 3] = new Cell(recipeName);
                        for (int m = 0; m < controlNames.Count; m++)
                        {
                            // The step's column is widened, again for each row. The index and the
                            // width are both truncated to ushort.
                            worksheet.Cells.ColumnWidth[(ushort)(i + 3)] = (ushort)4000;
                            // Every format step needs a value in the map, and a missing control
                            // name throws KeyNotFoundException and ends the export. Values that
                            // parse as double under the current culture are stored as numbers, and
                            // all others as text.
                            string recipeValue = numbers[controlNames[m]];
                            double doValue;
                            if (double.TryParse(recipeValue, out doValue))
                            {
                                worksheet.Cells[m + 1, i + 3] = new Cell(doValue);
                            }
                            else
                            {
                                worksheet.Cells[m + 1, i + 3] = new Cell(recipeValue);
                            }
                        }
                    }

                    // The sheet is added to the workbook only after all cells are filled, and then
                    // saved to the chosen path.
                    workbook.Worksheets.Add(worksheet);
                    workbook.Save(fileName);

                    MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeExportExcelOk"].ToString(), recipeName, fileName),
                    Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    LOG.Write(ex);
                    MessageBox.Show(string.Format(Application.Current.Resources["GlobalLableMsgRecipeExportExcelFailed"].ToString(), ex.Message),
                        Application.Current.Resources["GlobalLableTitleRecipeEditor"].ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }
        #endregion
    }
}
