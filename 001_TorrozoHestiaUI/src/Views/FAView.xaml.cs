/*
 * Hosts a view whose model runs a timer only while the control is shown, plus a toggle that
 * mirrors the "System_IsMesMode" setting read through the WCF query client at construction.
 * Checking or unchecking the toggle tells the global observer whether to raise changes
 * automatically, then sends a SYSTEM_CONFIG_CHANGED operation carrying the new flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torrozo.Core.Observer;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.Controls;
using Torrozo.Core.Util;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;

namespace Torrozo.Hestia.UI.Views
{
    public partial class FAView : UserControl
    {
        public FAView()
        {
            InitializeComponent();
            this.DataContext = new FAViewModel();
            this.IsVisibleChanged += OnIsVisibleChanged;
            object mesMode = Singleton<WcfClient>.Instance.Query.GetConfig("System_IsMesMode");
            // The "as bool?" cast leaves the toggle in its null state when the stored value is not
            // a bool.
            toggleMesMode.IsChecked = mesMode as bool?;
        }

        private void OnIsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            (this.DataContext as FAViewModel).EnableTimer(this.IsVisible);
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            GlobalObserver.Instance.IsAutoRaiseChanged(true);
            // The observer flag is set before the operation is sent, so both sides change together
            // for the same click.
            Singleton<UiApplication>.Instance.WCF.Invoker.DoOperation(RtOperation.SYSTEM_CONFIG_CHANGED.ToString(),
                               "System_IsMesMode", true);
        }

        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            GlobalObserver.Instance.IsAutoRaiseChanged(false);
            Singleton<UiApplication>.Instance.WCF.Invoker.DoOperation(RtOperation.SYSTEM_CONFIG_CHANGED.ToString(),
                              "System_IsMesMode", false);
        }
    }
}
