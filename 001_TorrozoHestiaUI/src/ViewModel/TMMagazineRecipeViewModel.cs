/*
 * Backs a view that lists magazine recipes and lets the user add, rename, delete, copy and edit
 * them. The recipe configuration is fetched as a string over WCF and loaded into a
 * MagazineXmlHelper, which holds the working copy. Each command changes that copy and, when the
 * change succeeds, uploads the whole content as MagazineConfigUpload. It then rebuilds
 * MagazineRecipes and reselects a recipe by its Name. CurrentNodeSelection and NodeSetPoint are
 * kept pointing at the same item.
 */
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.Views.Dialog;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Torrozo.Hestia.UI.ViewModel
{
    public class TMMagazineRecipeViewModel : TMViewModelBase
    {
        public TMMagazineRecipeViewModel() : base("TMMagazineRecipeViewModel")
        {
            AddMagazineRecipeCommand = new DelegateCommand<object>(PerformAddMagazineRecipeCommand);
            RenameMagazineRecipeCommand = new DelegateCommand<object>(PerformRenameMagazineRecipeCommand);
            DeleteMagazineRecipeCommand = new DelegateCommand<object>(PerformDeleteMagazineRecipeCommand);
            SaveAsMagazineRecipeCommand = new DelegateCommand<object>(PerformSaveAsMagazineRecipeCommand); 
            PosMoveTestCommand = new DelegateCommand<object>(PosMoveTest);
            SetProductInfoCommand = new DelegateCommand<object>(PerformSetProductInfo);
            // The collection must exist before UpdateMagazineList runs, since that method clears
            // it and refills it.
            MagazineRecipes = new ObservableCollection<MagazineNodeItem>();
            NodeSetPoint = new MagazineNodeItem();
            UpdateMagazineList();
        }

        #region Recipe操作

        /// <summary>
        /// Expects a Tuple&lt;string, string&gt; as the parameter and applies it to the selected
        /// recipe. On success the list is rebuilt with the same recipe selected.
        /// </summary>
        private void PerformSetProductInfo(object parameter)
        {
            Tuple<string, string> productInfo = (Tuple<string, string>)parameter;
            string message;
            if (!_xmlFileMagazine.UpdateProductInfo(CurrentNodeSelection.Name, productInfo.Item1, productInfo.Item2, out message))
            {
                MessageBox.Show(message);
            }
            else
            {
                Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.MagazineConfigUpload.ToString(), _xmlFileMagazine.GetContent());
                UpdateMagazineList(CurrentNodeSelection.Name);
            }
        }

        /// <summary>
        /// The parameter must be an object[] with at least two entries. It is forwarded unchanged
        /// as the arguments of the MagazineTaskTest operation.
        /// </summary>
        private void PosMoveTest(object param)
        {
            var plist = (object[])param;
            Debug.Assert(plist.Length >= 2);
            Singleton<UiApplication>.Instance.WCF.Invoker.DoOperation(RtOperation.MagazineTaskTest.ToString(),plist);
        }


        /// <summary>
        /// Creates a recipe with the name from the dialog, keyed by a fresh GUID. On success the
        /// new recipe becomes the selection.
        /// </summary>
        private void PerformAddMagazineRecipeCommand(object param)
        {
            DialogInputMagazineName dialog = new DialogInputMagazineName() { Owner = Application.Current.MainWindow };
            if (dialog.ShowDialog() != true) return;

            string id, message;
            id = Guid.NewGuid().ToString();
            if (!_xmlFileMagazine.Add(id, dialog.InputText, "", 1, out message))
            {
                MessageBox.Show(message);
            }
            else
            {
                Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.MagazineConfigUpload.ToString(), _xmlFileMagazine.GetContent());
                UpdateMagazineList(id);
            }
        }

        /// <summary>
        /// The recipe's Name stays the same and only the display text changes, so the same item is
        /// reselected afterwards.
        /// </summary>
        private void PerformRenameMagazineRecipeCommand(object param)
        {
            if (CurrentNodeSelection == null) return;
            DialogInputMagazineName dialog = new DialogInputMagazineName() { Owner = Application.Current.MainWindow };
            dialog.InputText = CurrentNodeSelection.DisplayName;
            if (dialog.ShowDialog() != true) return;
            string message;
            string id = CurrentNodeSelection.Name;
            if (!_xmlFileMagazine.Update(id, dialog.InputText, out message))
            {
                MessageBox.Show(message);
            }
            else
            {
                Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.MagazineConfigUpload.ToString(), _xmlFileMagazine.GetContent());
                UpdateMagazineList(id);
            }
        }

        private void PerformDeleteMagazineRecipeCommand(object param)
        {
            if (CurrentNodeSelection == null) return;
            // Any answer other than No goes on to delete.
            if (MessageBox.Show(string.Format(Properties.Resources.TMMagazineRecipeViewModel_PerformDeleteMagazineRecipeCommand_AreYouSureYouWantToDelete, CurrentNodeSelection.DisplayName), "", MessageBoxButton.YesNo) == MessageBoxResult.No) return;
            string message;
            if (!_xmlFileMagazine.Delete(CurrentNodeSelection.Name, out message))
            {
                MessageBox.Show(message);
            }
            Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.MagazineConfigUpload.ToString(), _xmlFileMagazine.GetContent());
            // Passing an empty id selects the first remaining recipe, or an empty item if none
            // remain.
            UpdateMagazineList("");
        }

        /// <summary>
        /// Duplicates the selected recipe under a new GUID and selects the copy. If the copy fails,
        /// nothing is uploaded.
        /// </summary>
        private void PerformSaveAsMagazineRecipeCommand(object param)
        {
            if (CurrentNodeSelection == null) return;

            string newId = Guid.NewGuid().ToString();

            string message;
            if (!_xmlFileMagazine.Copy(CurrentNodeSelection.Name, newId, out message))
            {
                MessageBox.Show(message);
                return;
            }
            Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.MagazineConfigUpload.ToString(), _xmlFileMagazine.GetContent());
            UpdateMagazineList(newId);
        }


        // 获取所有Magazine配方
        public void UpdateMagazineList()
        {
            // Replaces the local working copy with the server's configuration. Any local state not
            // yet uploaded is discarded.
            String content= Singleton<UiApplication>.Instance.WCF.Query.GetMagazineConfig();
            _xmlFileMagazine.Init(content);
            // On the first call from the constructor no selection has been set yet, so an empty id
            // is passed.
            UpdateMagazineList(CurrentNodeSelection == null ? "" : CurrentNodeSelection.Name);
        }

        /// <summary>
        /// Rebuilds the list in the order that GetAllMagazineType returns the types. For example,
        /// with types A and B and id "B", the list becomes [A, B] and B is selected.
        /// </summary>
        public void UpdateMagazineList(string id)
        {
            MagazineRecipes.Clear();
            List<Core.Equipment.MagazineDefine.MagazineType> types=_xmlFileMagazine.GetAllMagazineType();
            if (types.Count == 0)
            {
                // The setter turns null into a new empty MagazineNodeItem, so the selection is
                // never left null.
                CurrentNodeSelection = null;
                return;
            }
            foreach (var type in types)
            {
                MagazineRecipes.Add(_xmlFileMagazine.GetRecipe(type.Id));
            }

            // An empty id, or one that matches no recipe, selects the first recipe.
            CurrentNodeSelection = id == "" ? MagazineRecipes[0] : MagazineRecipes.FirstOrDefault(x => x.Name == id) ?? MagazineRecipes[0];
        }

        #endregion

        #region 成员、属性

        /// <summary>
        /// Holds the in-memory recipe document. Every command edits it first and then sends
        /// GetContent() to the server.
        /// </summary>
        MagazineXmlHelper _xmlFileMagazine = new MagazineXmlHelper();
       

        // 新建
        public ICommand AddMagazineRecipeCommand { get; set; }

        public ICommand RenameMagazineRecipeCommand { get; set; }

        // 删除
        public ICommand DeleteMagazineRecipeCommand { get; set; }

        // 另存为
        public ICommand SaveAsMagazineRecipeCommand { get; set; }


        public ICommand PosMoveTestCommand { get; private set; }

        //更改产品信息
        public ICommand SetProductInfoCommand { get; set; }

        //节点设定
        [Core.Utilities.IgnorePropertyChangeAttribute]
        public MagazineNodeItem NodeSetPoint { get; set; }

        // 配方
        public ObservableCollection<MagazineNodeItem> MagazineRecipes { get; set; }

        private MagazineNodeItem _currentNodeSelection;

        [Core.Utilities.IgnorePropertyChangeAttribute]
        public MagazineNodeItem CurrentNodeSelection
        {
            get { return _currentNodeSelection; }
            set
            {
                // Null is swapped for an empty item so that bindings and Name lookups always have
                // an object to work with.
                _currentNodeSelection = value==null? new MagazineNodeItem(): value;
                CurrentNodeSelection.InvokePropertyChanged();
                InvokePropertyChanged("CurrentNodeSelection");

                // NodeSetPoint refers to the same object, not a copy, so edits made through it
                // change the selected recipe.
                NodeSetPoint = _currentNodeSelection;
                NodeSetPoint.InvokePropertyChanged();
                InvokePropertyChanged("NodeSetPoint");
            }
        }
        #endregion
    }
}
