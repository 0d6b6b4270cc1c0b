/*
 * Hosts the charting view and ties the shared CommonViewModel to its lifetime: the model starts
 * when the control is loaded and stops when it is unloaded. UpdateCultureResource switches the
 * language by moving the matching string resource dictionary to the end of the application's
 * merged dictionaries, then sets the current thread's cultures.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torrozo.UI.Charting.ViewModel;
using System.Globalization;
using System.Threading;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// MainFrame.xaml 的交互逻辑
    /// </summary>
    public partial class MainFrame : UserControl
    {
        public MainFrame()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(MainFrame_Loaded);
            this.Unloaded += new RoutedEventHandler(MainFrame_Unloaded);
        }

        void MainFrame_Loaded(object sender, RoutedEventArgs e)
        {            
            CommonViewModel.Instance.Start();
        }

        void MainFrame_Unloaded(object sender, RoutedEventArgs e)
        {
            CommonViewModel.Instance.Stop();
        }

        /// <summary>
        /// Matching uses Source.OriginalString exactly. For "en-US", it looks for
        /// /DataAnalysisControl;component/Resources/StringResources.en-US.xaml, then falls back to
        /// an entry whose source is just "StringResources.xaml". If neither exists, the resources
        /// stay as they are, but the thread cultures are still changed.
        /// </summary>
        public void UpdateCultureResource(string culture)
        {
            var dictionaryList = Application.Current.Resources.MergedDictionaries.ToList();
            string requestedCulture = string.Format("/DataAnalysisControl;component/Resources/StringResources.{0}.xaml", culture);
            var resourceDictionary =
                dictionaryList.FirstOrDefault(d => d.Source.OriginalString == requestedCulture);
            if (resourceDictionary == null)
            {
                requestedCulture = "StringResources.xaml";
                resourceDictionary =
                    dictionaryList.FirstOrDefault(d => d.Source.OriginalString == requestedCulture);
            }

            if (resourceDictionary != null)
            {
                // Removing and adding the dictionary again puts it last, and the last merged
                // dictionary wins when a key is looked up.
                Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }

            // CultureInfo throws on an unknown name, and by then the resources have already been
            // swapped.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
        }
    }
}
