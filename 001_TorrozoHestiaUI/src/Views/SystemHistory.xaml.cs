/*
 * Hosts a data analysis view. Construction installs a JetDataAnalysisContext through
 * CONTEXT.SetContext, and each culture change raised by the UI application is stored and forwarded
 * to MainView so that it reloads its culture resources.
 */
using System.Windows;
using System.Windows.Controls;
using Torrozo.Core.Util;
using Torrozo.Jet.UI;
using DataAnalysisControl.Core;
using DataAnalysisControl.Models;
using Hestia.UI.ViewModel;

namespace Torrozo.Hestia.UI.Views
{
    public partial class SystemHistory : UserControl
    {
        private string _culture;
        public SystemHistory()
        {
            InitializeComponent();
            CONTEXT.SetContext(new JetDataAnalysisContext());
            Singleton<UiApplication>.Instance.CultureChanged += CultureChanged;
        }

        private void CultureChanged(string s)
        {
            _culture = s;
            MainView.UpdateCultureResource(s);
        }
    }
}
