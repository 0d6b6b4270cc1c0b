/*
 * Lets the user choose a begin and an end moment with date and time pickers and shows logged data
 * for that window through a DataLogViewModel. Any change of date or time, and each time the view
 * becomes visible again, reloads the recipe list for the window. The query button loads the data
 * log filtered by the typed recipe name, and selecting a grid row loads that item's details.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;

namespace Torrozo.Hestia.UI.Views
{
    public partial class PMDataLog : UserControl
    {
        #region Constructor

        public PMDataLog()
        {
            InitializeComponent();

            _viewModel = new DataLogViewModel();
            this.DataContext = _viewModel;

            // Both pickers start on today, with the window spanning the whole day from
            // 00:00:00.000 to 23:59:59.999; the begin calendar is only scrolled to show yesterday,
            // not set to it.
            DateTime now = DateTime.Now;
            dateBegin.DisplayDate = now - new TimeSpan(1, 0, 0, 0);
            dateEnd.DisplayDate = now;
            dateBegin.SelectedDate = now;
            dateEnd.SelectedDate = now;
            timeBegin.Value = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0);
            timeEnd.Value = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999);
            dataGrid_SusceptorList.CanUserAddRows = false;

            // 检索记录
            _viewModel.UpdateRecipeList(BeginTime, EndTime);
            this.IsVisibleChanged += DataLogView_IsVisibleChanged;
        }

        #endregion
        private DataLogViewModel _viewModel;

        private void DataLogView_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // The first display comes before Loaded and is skipped, because the constructor has
            // already loaded the recipe list.
            if (!this.IsLoaded)
                return;

            if (this.IsVisible)
                _viewModel.UpdateRecipeList(BeginTime, EndTime);
        }

        private DateTime BeginTime
        {
            get
            {
                // Falls back to today when no date is picked, and timeBegin.Value must hold a
                // value here. Milliseconds are dropped, so a begin time of 08:15:30.700 becomes
                // 08:15:30.000.
                DateTime dt = dateBegin.SelectedDate.HasValue ? dateBegin.SelectedDate.Value : DateTime.Now;
                return new DateTime(dt.Year, dt.Month, dt.Day, timeBegin.Value.Value.Hour,
                           timeBegin.Value.Value.Minute, timeBegin.Value.Value.Second);
            }
        }

        private DateTime EndTime
        {
            get
            {
                // The 999 ms added here lets the window include its whole last second; the default
                // end time 23:59:59 therefore reaches 23:59:59.999 of the chosen day.
                DateTime dt = dateEnd.SelectedDate.HasValue ? dateEnd.SelectedDate.Value : DateTime.Now;
                return new DateTime(dt.Year, dt.Month, dt.Day, timeEnd.Value.Value.Hour,
                           timeEnd.Value.Value.Minute, timeEnd.Value.Value.Second, 999);
            }
        }

        #region History Record

        private void buttonQuery_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.UpdateDataLogList(BeginTime, EndTime, recipeName.Text);
        }

        private void dateBegin_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting the pickers in the constructor can raise this handler before Loaded; the
            // guard stops it from repeating the constructor's initial reload.
            if (!this.IsLoaded)
                return;

            _viewModel.UpdateRecipeList(BeginTime, EndTime);
        }

        private void timeBegin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!this.IsLoaded)
                return;

            _viewModel.UpdateRecipeList(BeginTime, EndTime);
        }

        private void dateEnd_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
                return;

            _viewModel.UpdateRecipeList(BeginTime, EndTime);
        }

        private void timeEnd_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!this.IsLoaded)
                return;

            _viewModel.UpdateRecipeList(BeginTime, EndTime);
        }

        private void dataGrid_DataLogList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast gives null when no row or a row of another type is selected, and that null
            // is passed on to the model unchanged.
            _viewModel.UpdateData(dataGrid_SusceptorList.SelectedItem as DataLogItem);
        }



        #endregion

        #region Susceptor List

        private void buttonSusceptorListExport_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Susceptor Details

        private void buttonSusceptorDetailsExport_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
