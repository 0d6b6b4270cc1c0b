/*
 * Shows the variables of the selected data source as a tree and lets the user chart them or manage
 * virtual-device variables. UpdateTreeView maps each key of the source's Datas through
 * ConvertToWaferDisplayIndex, splits it on dots and merges the path into a scratch XmlDocument of
 * nested Item elements via GenerateXmlNode. GenerateTreeViewNode then turns that XML into
 * TreeViewItems, SortTreeView orders each level by header, and the top levels are expanded. Each
 * leaf keeps a (source title, display name) pair in its Tag, which the context-menu handlers read
 * back. mi_Click passes the display name back through ConvertWaferDisplayIndex before adding a
 * chart series, and deleting a variable runs a SQL DELETE, removes it from the current source and
 * rebuilds the tree.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


using Torrozo.UI.Charting.Model;
using Torrozo.UI.Charting.ViewModel;
using System;
using System.Windows.Input;
using Npgsql;
using System.Xml;
using System.Windows.Media;

#pragma warning disable 1591

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DataSelectFrame.xaml 的交互逻辑
    /// </summary>
    public partial class DataSelectFrame : UserControl
    {
        /// <summary>
        /// Created once in the constructor and set as DataContext; every handler goes through it to
        /// reach the shared CommonViewModel.
        /// </summary>
        DataSelectFrameViewModel _viewModel;
        public DataSelectFrame()
        {
            InitializeComponent();
            Loaded += DataSelectFrame_Loaded;
            _viewModel = new DataSelectFrameViewModel();
            this.DataContext = _viewModel;
        }

        /// <summary>
        /// When true, UpdateTreeView skips keys with more than two dot segments whose second
        /// segment is DIs, DOs, AIs or AOs; Ctrl+Alt+T in treeViewVarList_KeyDown flips it and
        /// rebuilds.
        /// </summary>
        private bool _hideRawData = true;
        private void DataSelectFrame_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs the view model's selection command only when an item was added, but always
        /// rebuilds; with no added item it passes an empty name, which sends UpdateTreeView to its
        /// fallback branch.
        /// </summary>
        private void DataSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string dataSourceName = string.Empty;
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                dataSourceName = e.AddedItems[0] as string;
                _viewModel.DataSourceComboxItemSelectChangeCommand.Execute(dataSourceName);
            }
            UpdateTreeView(dataSourceName);
        }

        /// <summary>
        /// Rebuilds the whole tree from scratch, so expansion and selection from the previous build
        /// are lost. For an empty or unknown name it selects the first entry of the combo box
        /// instead and clears the tree only when the combo box is empty; otherwise this call leaves
        /// the existing tree as it is.
        /// </summary>
        public void UpdateTreeView(string dataSourceName)
        {
            if (!string.IsNullOrEmpty(dataSourceName) && _viewModel.CommonViewModel.DataSources.Keys.Contains(dataSourceName))
            {
                IDataSource ds = _viewModel.CommonViewModel.DataSources[dataSourceName];
                XmlDocument doc = new XmlDocument();
                XmlElement rootNode = doc.CreateElement("Torrozo");
                doc.AppendChild(rootNode);
                XmlElement groupDataNode = doc.CreateElement("GroupData");
                rootNode.AppendChild(groupDataNode);

                foreach (string key in ds.Datas.Keys)
                {
                    // The path comes from the converted display form, not the raw key. Example:
                    // "A.B.C" gives segments A, B, C, so a group A holds B, which holds leaf C
                    // whose VarName is "A.B.C".
                    string keyDisplayRaw = ConvertToWaferDisplayIndex(key);
                    string[] keyDisplay = keyDisplayRaw.Split('.');
                    //IO/AIO没有更上层的分组，过多的重复性数据
                    if (_hideRawData && keyDisplay.Length > 2)
                    {
                        if (keyDisplay[1] == "DIs" || keyDisplay[1] == "DOs" || keyDisplay[1] == "AIs" || keyDisplay[1] == "AOs")
                        {
                            continue;
                        }
                    }

                    //指定根节点
                    // Matched by comparing the attribute, not by an XPath, so a key part may hold
                    // an apostrophe.
                    XmlElement currentNode = groupDataNode.ChildNodes.OfType<XmlElement>().FirstOrDefault(n => n.GetAttribute("NodeName") == keyDisplay[0]);
                    // Each distinct first segment gets exactly one top-level Item, so keys sharing
                    // a first segment merge under it.
                    if (currentNode == null)
                    {
                        currentNode = doc.CreateElement("Item");
                        currentNode.SetAttribute("NodeName", keyDisplay[0]);
                        groupDataNode.AppendChild(currentNode);
                    }
                    // Descends from segment 1 because segment 0 is already currentNode. A key with
                    // a single segment makes that top-level Item the leaf itself, since
                    // GenerateXmlNode stamps it at once.
                    GenerateXmlNode(doc, currentNode, keyDisplay.ToList(), 1, ds.Title, keyDisplayRaw);
                }

                treeViewDataName.Items.Clear();
                // The visible root mirrors the XML GroupData element.
                TreeViewItem rootItem = new TreeViewItem { Header = "GroupData" };
                treeViewDataName.Items.Add(rootItem);
                // ChildNodes[0] is the GroupData element; when every key was skipped or Datas is
                // empty, the root item is left without children.
                if (doc.DocumentElement.ChildNodes[0].ChildNodes.Count > 0)
                    GenerateTreeViewNode(doc.DocumentElement.ChildNodes[0] as XmlElement, rootItem);
                // Sorting after the build makes the displayed order independent of the order of
                // Datas.Keys.
                SortTreeView(rootItem);
            }
            else
            {
                if (combBoxDataSourceList.Items.Count > 0)
                {
                    combBoxDataSourceList.SelectedIndex = 0;
                }
                else
                {
                    treeViewDataName.Items.Clear();
                }
            }

            // Runs after both branches, so it also expands a tree left from an earlier build. The
            // first level is expanded only when it has fewer than 10 groups: with 9 groups all
            // open, with 12 all stay closed.
            if (treeViewDataName.Items.Count > 0)
            {
                TreeViewItem rootItem = treeViewDataName.Items[0] as TreeViewItem;
                rootItem.IsExpanded = true;
                if (rootItem.Items.Count < 10)
                {
                    foreach (TreeViewItem first in rootItem.Items)
                    {
                        first.IsExpanded = true;
                    }
                }

            }

        }

        /// <summary>
        /// Walks varPath from varId onward, finding or creating one Item per segment under node,
        /// and stamps SourceName and VarName on the node reached after the last segment. Trace for
        /// [A, B, C] from A with varId 1: B is found or made under A, then C under B, then varId 3
        /// reaches the count and C gets the attributes. A duplicate path reaches the same node and
        /// overwrites its attributes.
        /// </summary>
        private System.Xml.XmlElement GenerateXmlNode(System.Xml.XmlDocument doc, System.Xml.XmlElement node, List<string> varPath, int varId, string dataSourceName, string dataVarName)
        {
            if (varId >= varPath.Count)
            {
                node.SetAttribute("SourceName", dataSourceName);
                node.SetAttribute("VarName", dataVarName);
                return node;
            }



            System.Xml.XmlElement curNode = node.ChildNodes.OfType<System.Xml.XmlElement>().FirstOrDefault(n => n.Name == "Item" && n.GetAttribute("NodeName") == varPath[varId]);
            if (curNode == null)
            {
                curNode = doc.CreateElement("Item");
                curNode.SetAttribute("NodeName", varPath[varId]);
                node.AppendChild(curNode);
            }

            return GenerateXmlNode(doc, curNode, varPath, varId + 1, dataSourceName, dataVarName);

        }

        /// <summary>
        /// Copies the XML subtree below node into item, depth first. An element with children
        /// becomes a branch whose children are fully built before being added. A childless element
        /// is a leaf, and every childless Item was the end of a key path, so its SourceName and
        /// VarName attributes are present. A branch named VirtualDevice, and a leaf named exactly
        /// PM.VirtualDevice, only offer adding a custom variable.
        /// </summary>
        private TreeViewItem GenerateTreeViewNode(XmlElement node, TreeViewItem item)
        {
            if (node.ChildNodes.Count > 0)
            {
                foreach (System.Xml.XmlElement childNode in node.ChildNodes)
                {
                    TreeViewItem childItem = new TreeViewItem { Header = childNode.Attributes["NodeName"].Value };
                    GenerateTreeViewNode(childNode, childItem);
                    item.Items.Add(childItem);
                }
                // The GroupData element has no NodeName attribute, so attr is null for the root
                // call.
                var attr = node.Attributes["NodeName"];
                if (attr != null && (attr.Value == "VirtualDevice"))
                {
                    item.ContextMenu = new ContextMenu();
                    MenuItem headerItem = new MenuItem { Header = "PM.VirtualDevice" };
                    headerItem.Background = Brushes.Gray;
                    headerItem.Foreground = Brushes.White;
                    headerItem.IsEnabled = false;
                    item.ContextMenu.Items.Add(headerItem);

                    MenuItem mi = new MenuItem { Header = "增加自定义变量" };
                    mi.Click += new RoutedEventHandler(add_Virtual_Device_Click);
                    mi.Background = Brushes.White;
                    item.ContextMenu.Items.Add(mi);

                }
            }
            else
            {
                string dsn = node.Attributes["SourceName"].Value;
                string varName = node.Attributes["VarName"].Value;
                // This exact name gets no Tag, so it cannot be charted; only the add-variable menu
                // is offered.
                if (varName == "PM.VirtualDevice")
                {
                    item.ContextMenu = new ContextMenu();
                    MenuItem headerItem = new MenuItem { Header = varName };
                    headerItem.Background = Brushes.Gray;
                    headerItem.Foreground = Brushes.White;
                    headerItem.IsEnabled = false;
                    item.ContextMenu.Items.Add(headerItem);

                    MenuItem mi = new MenuItem { Header = "增加自定义变量" };
                    mi.Click += new RoutedEventHandler(add_Virtual_Device_Click);
                    mi.Background = Brushes.White;
                    item.ContextMenu.Items.Add(mi);
                }
                else
                {
                    // Tag holds (data source title, display variable name); the menu items copy it
                    // so their handlers need not find the tree item.
                    item.Tag = new KeyValuePair<string, string>(dsn, varName);

                    item.ContextMenu = new ContextMenu();

                    MenuItem headerItem = new MenuItem { Header = varName };
                    headerItem.Background = Brushes.Gray;
                    headerItem.Foreground = Brushes.White;
                    headerItem.IsEnabled = false;
                    item.ContextMenu.Items.Add(headerItem);

                    MenuItem mi = new MenuItem { Header = "添加到绘图区" };
                    mi.Click += new RoutedEventHandler(mi_Click);
                    mi.Background = Brushes.White;
                    mi.Tag = item.Tag;
                    item.ContextMenu.Items.Add(mi);

                    // Case-sensitive test on the first 16 characters: names beginning with
                    // PM.VirtualDevice, such as PM.VirtualDevice.X, also get edit and delete
                    // entries.
                    if (string.Compare(varName, 0, "PM.VirtualDevice", 0, "PM.VirtualDevice".Length, false) == 0)
                    {
                        MenuItem mi_edit = new MenuItem { Header = "编辑变量" };
                        mi_edit.Click += new RoutedEventHandler(edit_Virtual_Device_Click);
                        mi_edit.Background = Brushes.White;
                        mi_edit.Tag = item.Tag;
                        item.ContextMenu.Items.Add(mi_edit);

                        MenuItem mi_delete = new MenuItem { Header = "删除变量" };
                        mi_delete.Click += new RoutedEventHandler(delete_Click);
                        mi_delete.Background = Brushes.White;
                        mi_delete.Tag = item.Tag;
                        item.ContextMenu.Items.Add(mi_delete);

                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Sorts every level bottom-up: each child's subtree is sorted first, then the children of
        /// this level are collected, cleared and re-added in header order.
        /// </summary>
        private TreeViewItem SortTreeView(TreeViewItem treeViewItem)
        {
            List<TreeViewItem> subItems = new List<TreeViewItem>();
            foreach (TreeViewItem subItem in treeViewItem.Items)
            {
                SortTreeView(subItem);
                subItems.Add(subItem);
            }
            subItems.Sort(TreeViewItemCompare);
            treeViewItem.Items.Clear();
            foreach (TreeViewItem subItem in subItems)
            {
                treeViewItem.Items.Add(subItem);
            }

            return treeViewItem;
        }

        /// <summary>
        /// Culture-sensitive comparison of headers; a header that is not a string becomes null,
        /// which sorts before any string.
        /// </summary>
        static int TreeViewItemCompare(TreeViewItem x, TreeViewItem y)
        {
            string sx = x.Header as string;
            string sy = y.Header as string;

            return string.Compare(sx, sy);

        }
        /// <summary>
        /// Opens the editor modally for the variable named in the Tag. Replace removes every
        /// occurrence of "PM.VirtualDevice.", so "PM.VirtualDevice.Flow" becomes "Flow".
        /// </summary>
        private void edit_Virtual_Device_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem)
            {
                MenuItem mi = (MenuItem)sender;
                if (mi != null)
                {
                    if (mi.Tag != null)
                    {
                        KeyValuePair<string, string> dataKP = (KeyValuePair<string, string>)mi.Tag;
                        string dataName = dataKP.Value;
                        dataName = dataName.Replace("PM.VirtualDevice.", "");
                        VirtualDeviceFunctionEditor vdfe = new VirtualDeviceFunctionEditor(dataName, this);
                        vdfe.Owner = Application.Current.MainWindow;
                        vdfe.ShowDialog();
                    }
                }
            }
        }
        /// <summary>
        /// Passes null in place of a variable name; the dialog is owned by the main window and
        /// blocks until closed.
        /// </summary>
        private void add_Virtual_Device_Click(object sender, RoutedEventArgs e)
        {
            VirtualDeviceFunctionEditor vdfe = new VirtualDeviceFunctionEditor(null, this);
            vdfe.Owner = Application.Current.MainWindow;
            vdfe.ShowDialog();
        }
        /// <summary>
        /// Asks for confirmation, deletes the row for the current chamber and device name, removes
        /// the full name from the current source's Datas and rebuilds the tree. Any exception on
        /// the way, including a failing query, is shown in a message box, and the steps after the
        /// failing one are not run.
        /// </summary>
        private void delete_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (sender is MenuItem)
                {
                    MenuItem mi = (MenuItem)sender;
                    if (mi != null)
                    {
                        if (mi.Tag != null)
                        {
                            KeyValuePair<string, string> dataKP = (KeyValuePair<string, string>)mi.Tag;
                            string dataName = dataKP.Value;
                            dataName = dataName.Replace("PM.VirtualDevice.", "");
                            var result = MessageBox.Show("确认删除变量？\n" + dataName, "删除", MessageBoxButton.YesNo, MessageBoxImage.Question);
                            if (result == MessageBoxResult.Yes)
                            {
                                string chamberName = CommonViewModel.Instance.CurrentSelectedDataSource.ChamberName;
                                // Single quotes are doubled before being placed in the literals,
                                // so a'b becomes a''b; a null chamber name is formatted as an
                                // empty string.
                                string sql = string.Format("DELETE FROM \"VirtualDevice\" where \"ChamberID\" ='{0}' and \"DeviceName\" = '{1}';",
                                       chamberName == null ? null : chamberName.Replace("'", "''"), dataName.Replace("'", "''"));
                                ChartingBaseViewModel.ExecuteNonQuery(sql);
                                // Removes by the unstripped Tag value, the same name the tree leaf
                                // was built from.
                                CommonViewModel.Instance.CurrentSelectedDataSource.Datas.Remove(dataKP.Value);
                                UpdateTreeView(CommonViewModel.Instance.CurrentSelectedDataSourceName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("删除变量操作失败！\n" + ex.Message, "错误", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

        }
        /// <summary>
        /// Accepts either a menu item or the TreeView as sender. For the tree it uses the selected
        /// item, and branch items are ignored because their Tag is null. In both cases the stored
        /// display name goes back through ConvertWaferDisplayIndex before AddDataSeries.
        /// </summary>
        private void mi_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem)
            {
                MenuItem mi = (MenuItem)sender;
                if (mi != null)
                {
                    if (mi.Tag != null)
                    {
                        KeyValuePair<string, string> dataKP = (KeyValuePair<string, string>)mi.Tag;
                        _viewModel.CommonViewModel.AddDataSeries(dataKP.Key, ConvertWaferDisplayIndex(dataKP.Value), null, Colors.White, 1f, 0f, 1);
                    }
                }
            }
            else if (sender is TreeView)
            {
                TreeViewItem selectItem = treeViewDataName.SelectedItem as TreeViewItem;
                if (selectItem != null)
                {
                    if (selectItem.Tag != null)
                    {
                        KeyValuePair<string, string> dataKP = (KeyValuePair<string, string>)selectItem.Tag;
                        _viewModel.CommonViewModel.AddDataSeries(dataKP.Key, ConvertWaferDisplayIndex(dataKP.Value), null, Colors.White, 1f, 0f, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites a trailing _N suffix to the N-th entry of the comma-separated
        /// WaferDisplayIndex, padded to two digits. This happens only for names whose lowercase
        /// form contains one of the listed markers, and only when WaferDisplayIndex is set. Example
        /// with "03,01,02": "x.TempA_2" splits into [x.TempA, 2], entry 2 is "01", giving
        /// "x.TempA_01". A non-numeric suffix, an N outside 1..count or a non-numeric entry leaves
        /// the name unchanged.
        /// </summary>
        string ConvertToWaferDisplayIndex(string innerIndexString)
        {
            string convertVar = innerIndexString;
            if ((innerIndexString.ToLower().Contains("smart") && innerIndexString.ToLower().Contains("reflect"))
                || innerIndexString.ToLower().Contains("curvaturea") || innerIndexString.ToLower().Contains("curvatureb") || innerIndexString.ToLower().Contains("curvaturec") || innerIndexString.ToLower().Contains("curvatured")
                || innerIndexString.ToLower().Contains("reflecta") || innerIndexString.ToLower().Contains("reflectb") || innerIndexString.ToLower().Contains("reflectc") || innerIndexString.ToLower().Contains("reflectd")
               || innerIndexString.ToLower().Contains("tempa") || innerIndexString.ToLower().Contains("tempb") || innerIndexString.ToLower().Contains("tempc") || innerIndexString.ToLower().Contains("tempd"))
            {
                if (!string.IsNullOrEmpty(CommonViewModel.Instance.WaferDisplayIndex))
                {
                    //1-5/25后根据index定位
                    string[] ss = innerIndexString.Split('_');
                    if (ss.Length >= 2)
                    {
                        int index;
                        if (int.TryParse(ss[ss.Length - 1], out index))
                        {
                            string[] displayIndexes = CommonViewModel.Instance.WaferDisplayIndex.Split(',');
                            if (index >= 1 && index <= displayIndexes.Length)
                            {
                                int indexMap;
                                if (int.TryParse(displayIndexes[index - 1], out indexMap))
                                {
                                    // Rejoins every part but the last with underscores, so
                                    // underscores earlier in the name survive.
                                    convertVar = ss[0] + "_";
                                    for (int i = 1; i < ss.Length - 1; i++)
                                    {
                                        convertVar += ss[i] + "_";
                                    }
                                    convertVar += indexMap.ToString().PadLeft(2, '0');
                                }
                            }
                        }

                    }
                }
            }
            return convertVar;
        }
        /// <summary>
        /// Looks up the two-digit padded suffix as text in WaferDisplayIndex and uses its 1-based
        /// position as the new suffix. Entries must match exactly: with "03,01,02", "x.TempA_01"
        /// finds "01" at position 2 and becomes "x.TempA_02", but with "3,1,2" nothing matches and
        /// the name is returned unchanged.
        /// </summary>
        string ConvertWaferDisplayIndex(string source)//与上方法为反方法
        {
            string modify = source;
            if ((source.ToLower().Contains("smart") && source.ToLower().Contains("reflect"))
                || source.ToLower().Contains("curvaturea") || source.ToLower().Contains("curvatureb") || source.ToLower().Contains("curvaturec") || source.ToLower().Contains("curvatured")
                || source.ToLower().Contains("reflecta") || source.ToLower().Contains("reflectb") || source.ToLower().Contains("reflectc") || source.ToLower().Contains("reflectd")
               || source.ToLower().Contains("tempa") || source.ToLower().Contains("tempb") || source.ToLower().Contains("tempc") || source.ToLower().Contains("tempd"))
            {
                if (!string.IsNullOrEmpty(CommonViewModel.Instance.WaferDisplayIndex))
                {
                    //1-5/25后根据index定位
                    string[] ss = source.Split('_');
                    if (ss.Length >= 2)
                    {
                        int index;
                        if (int.TryParse(ss[ss.Length - 1], out index))
                        {
                            var mapIndex = CommonViewModel.Instance.WaferDisplayIndex.Split(',').ToList();
                            // FindIndex gives -1 when absent, which stays negative and fails the
                            // range check below; a hit becomes its 1-based position.
                            index = mapIndex.FindIndex(x => x == index.ToString().Trim().PadLeft(2, '0')) < 0 ? mapIndex.FindIndex(x => x == index.ToString().Trim().PadLeft(2, '0')) : mapIndex.FindIndex(x => x == index.ToString().Trim().PadLeft(2, '0')) + 1;
                            if (index >= 1 && index <= mapIndex.Count)
                            {
                                modify = ss[0] + "_";
                                for (int i = 1; i < ss.Length - 1; i++)
                                {
                                    modify += ss[i] + "_";
                                }
                                modify += index.ToString().PadLeft(2, '0');
                            }
                        }
                    }
                }
            }
            return modify;
        }

        /// <summary>
        /// Ctrl+Alt+T toggles hiding of raw IO entries and rebuilds the tree, looking up the source
        /// by the current source's Title.
        /// </summary>
        private void treeViewVarList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                if (e.Key == Key.T)
                {
                    _hideRawData = !_hideRawData;
                    UpdateTreeView(CommonViewModel.Instance.CurrentSelectedDataSource.Title);
                }
            }
        }
    }

}
