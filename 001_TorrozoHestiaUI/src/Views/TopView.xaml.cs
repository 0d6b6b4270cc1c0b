/*
 * Turns runtime events into on-screen feedback. After the first load, it starts the view model
 * timer and subscribes to the application's event source. Each event is routed by type to the
 * event log combo, a message box chosen by level, or a tray balloon. Two logged event kinds also
 * open alarm dialogs, whose buttons send resume, abort or stick-recovered operations to the
 * runtime through the WCF invoker. All UI changes go through Dispatcher.Invoke, so they run on the
 * view's thread whichever thread raises the event.
 */
using Torrozo.Core.RT.Event;
using Torrozo.Core.UI.Dialog;
using Torrozo.Core.UI.View.Frame;
using Torrozo.Core.Util;
using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;
using Hardcodet.Wpf.TaskbarNotification;
using Hestia.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// TopView.xaml 的交互逻辑
    /// </summary>
    public partial class TopView : UserControl, ITopView
    {
        /// <summary>
        /// One balloon content is reused for every UI message; each new message overwrites its
        /// text.
        /// </summary>
        Core.UI.Control.MessageControl _balloonControl;
        /// <summary>
        /// A single tray icon owned by the view shows every balloon.
        /// </summary>
        TaskbarIcon _notify;

        /// <summary>
        /// Its timer is started on the first load, and the reset button clears it through Reset.
        /// </summary>
        private TopViewModel _vm;
        public TopView()
        {
            InitializeComponent();
            _vm = new TopViewModel();
            DataContext = _vm;

            _balloonControl = new Core.UI.Control.MessageControl();
            _notify = new TaskbarIcon();
            Loaded += TopView_Loaded;
            signalTower.BuzzingWarningConfigCallback = () =>
            {

            };
        }

        /// <summary>
        /// The timer starts and the event subscription is made on the first Loaded only, so each
        /// event is handled once however often the view is loaded again.
        /// </summary>
        void TopView_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= TopView_Loaded;
            (DataContext as Core.UI.MVVM.TimerViewModelBase).Start();
            Singleton<UiApplication>.Instance.EV.OnEvent += EV_OnEvent;
        }

        void EV_OnEvent(Torrozo.Core.RT.Event.EventItem obj)
        {
            // Physical events are logged, recipe execution events show a message box, and
            // ToUIMessage events show a balloon. Every other type, including the two empty cases,
            // has no effect here.
            switch (obj.Type)
            {
                case Torrozo.Core.RT.Event.EventType.Physical:
                    LogEvent(obj);
                    break;
                case Torrozo.Core.RT.Event.EventType.RecipeExec:
                    PopDialog(obj);
                    break;
                case Torrozo.Core.RT.Event.EventType.SystemError:

                    break;
                case Torrozo.Core.RT.Event.EventType.IODefineError:

                    break;
                case Torrozo.Core.RT.Event.EventType.ToUIMessage:
                    PopUIMessage(obj);
                    break;
                default:
                    break;
            }
        }

        private void PopUIMessage(Torrozo.Core.RT.Event.EventItem obj)
        {
            // Sets the text and shows the balloon for 2000 ms.
            Dispatcher.Invoke(new System.Action(() => {
                _balloonControl.SetMessage(Core.UI.Control.MessageType.INFO, obj.Description);
                ShowNotifyIcon(2000);
            }));
        }

        /// <summary>
        /// Shows the balloon from the view's one TaskbarIcon; time is the display duration in
        /// milliseconds.
        /// </summary>
        private void ShowNotifyIcon(int time)
        {

            _notify.ShowCustomBalloon(_balloonControl, PopupAnimation.Slide, time);
        }

        private void PopDialog(EventItem item)
        {
            Dispatcher.Invoke(new System.Action(() =>
            {
                // Only Error, Warn and Info levels produce a box; any other level shows nothing.
                switch (item.Level)
                {
                    case EventLevel.Error:
                        MessageBoxEx.ShowError(item.Description, item.Explaination);
                        break;
                    case EventLevel.Warn:
                        MessageBoxEx.ShowWarning(item.Description, item.Explaination);
                        break;
                    case EventLevel.Info:
                        MessageBoxEx.ShowInfo(item.Description, item.Explaination);
                        break;
                }
            }));
        }
        /// <summary>
        /// Both operations go to the runtime as the enum member name; they are handed to the recipe
        /// alarm dialog as its button callbacks.
        /// </summary>
        void ResumeRecipe()
        {
            Singleton<UiApplication>.Instance.WCF.Invoker.DoOperation(RtOperation.RecipeResume.ToString());
        }

        void AbortRecipe()
        {
            Singleton<UiApplication>.Instance.WCF.Invoker.DoOperation(RtOperation.RecipeAbort.ToString());
        }
        /// <summary>
        /// Created on the first recipe alarm and reused for later ones, so only one recipe alarm
        /// dialog exists.
        /// </summary>
        Core.UI.Dialog.RecipeAlarmedDialog _dlg = null;
        void PopRecipeAlarmDialog(EventItem item)
        {
            string content = string.Empty;
            // The list query and the text building run on the calling thread; only the dialog work
            // is marshalled.
            object listobj = Singleton<UiApplication>.Instance.WCF.Query.GetData("System." + StateData.RecipeFunctionalAlarmList.ToString());
            if (listobj != null)
            {
                List<EventItem> listEvent = listobj as List<EventItem>;
                foreach (var recipeAlarm in listEvent)
                {
                    // Each alarm description goes on its own line, followed by a blank line and
                    // the resource hint. With alarms "A" and "B", the content is "A\r\nB\r\n\r\n"
                    // plus the hint. If the query returns null, the content stays empty.
                    content += recipeAlarm.Description + "\r\n";
                }
                content += "\r\n";
                content += Properties.Resources.TopView_PopRecipeAlarmDialog_PleaseManuallyFinishedTheProcessIfSelectAbort;
            }

            // The English text is used when Culture is exactly "en-US", the Chinese text
            // otherwise; an empty result falls back to Description.
            string szMsg = Singleton<UiApplication>.Instance.Culture == "en-US" ? item.GlobalDescription_en : item.GlobalDescription_zh;
            if (string.IsNullOrEmpty(szMsg))
                szMsg = item.Description;

            Dispatcher.Invoke(new System.Action(() =>
            {

                if (_dlg == null)
                {
                    _dlg = new Core.UI.Dialog.RecipeAlarmedDialog()
                    {
                        MessageTitle = item.Description,
                        MessageContent = content,
                        ResumeRecipe = ResumeRecipe,
                        AbortRecipe = AbortRecipe
                    };
                }

                // Title and content are set on every call, so the title set at creation is
                // replaced right away by the localized text.
                _dlg.MessageTitle = szMsg;
                _dlg.MessageContent = content;

                _dlg.Show();
            }));
        }
        void LogEvent(EventItem obj)
        {
            comboEvent.Dispatcher.Invoke(new System.Action(() =>
           {
               string szMsg = Singleton<UiApplication>.Instance.Culture == "en-US" ? obj.GlobalDescription_en : obj.GlobalDescription_zh;
               if (string.IsNullOrEmpty(szMsg))
                   szMsg = obj.Description;

               // Format is "time [Id]message", with Id padded to four digits. Id 7 at 13:05:09.042
               // gives "13:05:09.042 [0007]" followed by the text.
               string szEvent = string.Format("{0} [{1}]{2}", obj.OccuringTime.ToString("HH:mm:ss.fff"), obj.Id.ToString("0000"), szMsg);
               ComboBoxItem item = new ComboBoxItem()
               {
                   Content = szEvent,
                   ToolTip = szEvent
               };
               // Error is pink, Info light blue, Warn khaki; any other level is red. The same
               // brush also colours the whole combo, so the combo shows the colour of the newest
               // event.
               Brush brush = Brushes.White;
               switch (obj.Level)
               {
                   case EventLevel.Error:
                       brush = Brushes.Pink;
                       break;
                   case EventLevel.Info:
                       brush = Brushes.LightBlue;
                       break;
                   case EventLevel.Warn:
                       brush = Brushes.Khaki;
                       break;
                   default:
                       brush = Brushes.Red; break;
               }

               item.Background = brush;
               comboEvent.Items.Add(item);

               // The check runs after the add, so reaching 100 items drops the oldest one and the
               // list holds at most 99.
               int maxItems = 100;
               if (comboEvent.Items.Count == maxItems)
                   comboEvent.Items.RemoveAt(0);

               comboEvent.SelectedIndex = comboEvent.Items.Count - 1;
               comboEvent.Background = brush;
           }), null);

            // The check runs after the log entry is queued, and the event kind is compared by enum
            // name; these two kinds also open alarm dialogs.
            if (obj.EventEnum == EventEnum.RECIPE_FUNCIONAL_STOP.ToString())
            {
                PopRecipeAlarmDialog(obj);
            }
            else if (obj.EventEnum == EventEnum.USR_LOADERROBOTARM_STICK_SLIP.ToString())
            {
                PopStickAlarmDialog(obj);
            }
        }

        void PopStickAlarmDialog(EventItem item)
        {
            string szMsg = Singleton<UiApplication>.Instance.Culture == "en-US" ? item.GlobalDescription_en : item.GlobalDescription_zh;
            if (string.IsNullOrEmpty(szMsg))
                szMsg = item.Description;

            Dispatcher.Invoke(new System.Action(() =>
            {
                // A new dialog is built for every stick alarm, so several can be open at once,
                // each with its own recovered callback.
                Torrozo.Core.UI.Dialog.StickAlarmDialog dlg = new Core.UI.Dialog.StickAlarmDialog()
                {
                    MessageTitle = Properties.Resources.TopView_PopStickAlarmDialog_StickAlarm,
                    MessageContent = szMsg,
                    StickRecovedContinueRun = StickRecovered
                };

                dlg.Show();
            }));
        }

        /// <summary>
        /// Tells the runtime the stuck arm has recovered so that the run can go on.
        /// </summary>
        void StickRecovered()
        {
            Singleton<UiApplication>.Instance.WCF.Invoker.DoOperation(RtOperation.PedestalPmToLoaderbotArmStickRecoved.ToString());
        }

        public void SetTitle(string title)
        {
            txtTitle.Text = title;
        }

        private void comboEvent_DropDownClosed(object sender, EventArgs e)
        {
            // Selects the newest entry again after the user has browsed the list, so the closed
            // combo shows the latest event.
            comboEvent.SelectedIndex = comboEvent.Items.Count - 1;
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Clears the log and its colour here; the view model's own state is cleared through
            // Reset.
            comboEvent.Background = Brushes.LightBlue;
            comboEvent.Items.Clear();
            _vm.Reset();
        }

        private void btnLogoff_Click(object sender, RoutedEventArgs e)
        {
            Singleton<UiApplication>.Instance.Logoff();
        }
    }
}
