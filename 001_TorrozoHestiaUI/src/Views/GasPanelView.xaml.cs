/*
 * Looks up a UserControl's permission level from the logged-in account, and declares a WPF control
 * with five numbered gas slots plus one shared command. Each slot takes a valve, an MFC, a
 * pressure sensor and a visibility value through dependency properties. The permission helper gets
 * the account from the UiApplication singleton and looks up the control's Name in it, falling back
 * to Write when there is no account or no matching entry. The GasPanelView properties hold no
 * logic of their own: WPF stores whatever callers or bindings set, and each registration uses
 * AffectsRender, so assigning a new value invalidates the control's rendering.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torrozo.Core.Account;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.Util;
using Torrozo.Jet.UI;

namespace Torrozo.Hestia.UI.Views
{
    /// <summary>
    /// Static holder so the permission lookup can be called as an extension on any UserControl, not
    /// only on GasPanelView.
    /// </summary>
    public static class UserControlExtender
    {
        /// <summary>
        /// Works out the access level for a control in three steps: no account gives Write, a Name
        /// missing from the account's map gives Write, and otherwise the mapped value is returned
        /// as it stands.
        /// </summary>
        public static ViewPermission GetPermission(this System.Windows.Controls.UserControl userControl)
        {
            // The account is read fresh on every call, so the result follows whoever is logged in
            // at that moment rather than when the control was built.
            var account = Singleton<UiApplication>.Instance.CurrentAccount;
            if (account == null)
            {
                // Without a logged-in account the control is granted Write, the same result as an
                // account that has no entry for it.
                return ViewPermission.Write;
            }

            // The lookup key is the control's Name as set in markup, so renaming the element
            // changes which permission entry applies, and two controls sharing a Name share one
            // entry.
            var key = userControl.Name;

            // Missing keys fall back to Write instead of throwing from the indexer. For example, a
            // control named GasPanel1 that is absent from the map resolves to Write.
            // Account.Permission itself must be non-null, or ContainsKey throws.
            return !account.Permission.ContainsKey(key) ? ViewPermission.Write : account.Permission[key];
        }
    }

    public partial class GasPanelView : UserControl
    {

        /// <summary>
        /// Valve state for gas slot 1. The value is stored in the dependency property system, not
        /// in a field, so bindings and styles can supply it.
        /// </summary>
        public AITValveData Gas1Valve
        {
            get { return (AITValveData)GetValue(Gas1ValveProperty); }
            set { SetValue(Gas1ValveProperty, value); }
        }

        /// <summary>
        /// The default AITValveData is built once, at registration, and WPF hands that same
        /// instance to every GasPanelView that has no value of its own. Changing its members
        /// therefore affects all such panels. Reassigning the same instance raises no property
        /// change, so the AffectsRender invalidation only happens when a different object is set.
        /// </summary>
        public static readonly DependencyProperty Gas1ValveProperty =
            DependencyProperty.Register(
                "Gas1Valve",
                typeof(AITValveData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Valve state for gas slot 2, with the same shared-default rules as slot 1.
        /// </summary>
        public AITValveData Gas2Valve
        {
            get { return (AITValveData)GetValue(Gas2ValveProperty); }
            set { SetValue(Gas2ValveProperty, value); }
        }

        public static readonly DependencyProperty Gas2ValveProperty =
            DependencyProperty.Register(
                "Gas2Valve",
                typeof(AITValveData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Valve state for gas slot 3, with the same shared-default rules as slot 1.
        /// </summary>
        public AITValveData Gas3Valve
        {
            get { return (AITValveData)GetValue(Gas3ValveProperty); }
            set { SetValue(Gas3ValveProperty, value); }
        }

        public static readonly DependencyProperty Gas3ValveProperty =
            DependencyProperty.Register(
                "Gas3Valve",
                typeof(AITValveData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Valve state for gas slot 4, with the same shared-default rules as slot 1.
        /// </summary>
        public AITValveData Gas4Valve
        {
            get { return (AITValveData)GetValue(Gas4ValveProperty); }
            set { SetValue(Gas4ValveProperty, value); }
        }

        public static readonly DependencyProperty Gas4ValveProperty =
            DependencyProperty.Register(
                "Gas4Valve",
                typeof(AITValveData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Valve state for gas slot 5, with the same shared-default rules as slot 1.
        /// </summary>
        public AITValveData Gas5Valve
        {
            get { return (AITValveData)GetValue(Gas5ValveProperty); }
            set { SetValue(Gas5ValveProperty, value); }
        }

        public static readonly DependencyProperty Gas5ValveProperty =
            DependencyProperty.Register(
                "Gas5Valve",
                typeof(AITValveData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// A single command serves the whole panel rather than one per slot.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Defaults to null, so nothing is invoked through this property until a caller or binding
        /// supplies a command.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// MFC data for gas slot 1. The cast in the getter assumes only AITMfcData values are
        /// stored, which the registered property type enforces.
        /// </summary>
        public AITMfcData Gas1MFC
        {
            get { return (AITMfcData)GetValue(Gas1MFCProperty); }
            set { SetValue(Gas1MFCProperty, value); }
        }

        /// <summary>
        /// As with the valves, one default AITMfcData instance is created at registration and
        /// shared by every panel that never sets this property.
        /// </summary>
        public static readonly DependencyProperty Gas1MFCProperty =
            DependencyProperty.Register(
                "Gas1MFC",
                typeof(AITMfcData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// MFC data for gas slot 2, with the same shared default behaviour as slot 1.
        /// </summary>
        public AITMfcData Gas2MFC
        {
            get { return (AITMfcData)GetValue(Gas2MFCProperty); }
            set { SetValue(Gas2MFCProperty, value); }
        }

        public static readonly DependencyProperty Gas2MFCProperty =
            DependencyProperty.Register(
                "Gas2MFC",
                typeof(AITMfcData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

         /// <summary>
         /// MFC data for gas slot 3, with the same shared default behaviour as slot 1.
         /// </summary>
         public AITMfcData Gas3MFC
        {
            get { return (AITMfcData)GetValue(Gas3MFCProperty); }
            set { SetValue(Gas3MFCProperty, value); }
        }

        public static readonly DependencyProperty Gas3MFCProperty =
            DependencyProperty.Register(
                "Gas3MFC",
                typeof(AITMfcData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

          /// <summary>
          /// MFC data for gas slot 4, with the same shared default behaviour as slot 1.
          /// </summary>
          public AITMfcData Gas4MFC
        {
            get { return (AITMfcData)GetValue(Gas4MFCProperty); }
            set { SetValue(Gas4MFCProperty, value); }
        }

        public static readonly DependencyProperty Gas4MFCProperty =
            DependencyProperty.Register(
                "Gas4MFC",
                typeof(AITMfcData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

         /// <summary>
         /// MFC data for gas slot 5, with the same shared default behaviour as slot 1.
         /// </summary>
         public AITMfcData Gas5MFC
        {
            get { return (AITMfcData)GetValue(Gas5MFCProperty); }
            set { SetValue(Gas5MFCProperty, value); }
        }

        public static readonly DependencyProperty Gas5MFCProperty =
            DependencyProperty.Register(
                "Gas5MFC",
                typeof(AITMfcData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Visibility value for gas slot 1. Because Visibility is an enum, the default is copied by
        /// value and is not shared between panels.
        /// </summary>
        public Visibility Gas1Visible
        {
            get { return (Visibility)GetValue(Gas1VisibleProperty); }
            set { SetValue(Gas1VisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to Visible, so all five slots start shown and a caller must set Collapsed or
        /// Hidden to drop one.
        /// </summary>
        public static readonly DependencyProperty Gas1VisibleProperty =
            DependencyProperty.Register(
                "Gas1Visible",
                typeof(Visibility),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// Visibility value for gas slot 2, default Visible.
        /// </summary>
        public Visibility Gas2Visible
        {
            get { return (Visibility)GetValue(Gas2VisibleProperty); }
            set { SetValue(Gas2VisibleProperty, value); }
        }

        public static readonly DependencyProperty Gas2VisibleProperty =
            DependencyProperty.Register(
                "Gas2Visible",
                typeof(Visibility),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));



        /// <summary>
        /// Visibility value for gas slot 3, default Visible.
        /// </summary>
        public Visibility Gas3Visible
        {
            get { return (Visibility)GetValue(Gas3VisibleProperty); }
            set { SetValue(Gas3VisibleProperty, value); }
        }

        public static readonly DependencyProperty Gas3VisibleProperty =
            DependencyProperty.Register(
                "Gas3Visible",
                typeof(Visibility),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Visibility value for gas slot 4, default Visible.
        /// </summary>
        public Visibility Gas4Visible
        {
            get { return (Visibility)GetValue(Gas4VisibleProperty); }
            set { SetValue(Gas4VisibleProperty, value); }
        }

        public static readonly DependencyProperty Gas4VisibleProperty =
           DependencyProperty.Register(
               "Gas4Visible",
               typeof(Visibility),
               typeof(GasPanelView),
               new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Visibility value for gas slot 5, default Visible.
        /// </summary>
        public Visibility Gas5Visible
        {
            get { return (Visibility)GetValue(Gas5VisibleProperty); }
            set { SetValue(Gas5VisibleProperty, value); }
        }

        public static readonly DependencyProperty Gas5VisibleProperty =
            DependencyProperty.Register(
                "Gas5Visible",
                typeof(Visibility),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// Pressure sensor data for gas slot 1, stored through the dependency property system like
        /// the valve and MFC values.
        /// </summary>
        public AITPressureSensorData Gas1PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas1PressureSensorProperty); }
            set { SetValue(Gas1PressureSensorProperty, value); }
        }

        /// <summary>
        /// One AITPressureSensorData default instance is created at registration and shared by
        /// every panel that leaves this property unset. Only a new reference triggers the render
        /// invalidation.
        /// </summary>
        public static readonly DependencyProperty Gas1PressureSensorProperty =
            DependencyProperty.Register(
                "Gas1PressureSensor",
                typeof(AITPressureSensorData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));



        /// <summary>
        /// Pressure sensor data for gas slot 2, with the same shared default as slot 1.
        /// </summary>
        public AITPressureSensorData Gas2PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas2PressureSensorProperty); }
            set { SetValue(Gas2PressureSensorProperty, value); }
        }

        public static readonly DependencyProperty Gas2PressureSensorProperty =
            DependencyProperty.Register(
                "Gas2PressureSensor",
                typeof(AITPressureSensorData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));



        /// <summary>
        /// Pressure sensor data for gas slot 3, with the same shared default as slot 1.
        /// </summary>
        public AITPressureSensorData Gas3PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas3PressureSensorProperty); }
            set { SetValue(Gas3PressureSensorProperty, value); }
        }

        public static readonly DependencyProperty Gas3PressureSensorProperty =
            DependencyProperty.Register(
                "Gas3PressureSensor",
                typeof(AITPressureSensorData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// Pressure sensor data for gas slot 4, with the same shared default as slot 1.
        /// </summary>
        public AITPressureSensorData Gas4PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas4PressureSensorProperty); }
            set { SetValue(Gas4PressureSensorProperty, value); }
        }

        public static readonly DependencyProperty Gas4PressureSensorProperty =
           DependencyProperty.Register(
               "Gas4PressureSensor",
               typeof(AITPressureSensorData),
               typeof(GasPanelView),
               new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// Pressure sensor data for gas slot 5, with the same shared default as slot 1.
        /// </summary>
        public AITPressureSensorData Gas5PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas5PressureSensorProperty); }
            set { SetValue(Gas5PressureSensorProperty, value); }
        }

        public static readonly DependencyProperty Gas5PressureSensorProperty =
            DependencyProperty.Register(
                "Gas5PressureSensor",
                typeof(AITPressureSensorData),
                typeof(GasPanelView),
                new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The constructor only loads the markup. All state lives in the dependency properties
        /// above, so values set before or after construction are kept the same way.
        /// </summary>
        public GasPanelView()
        {
            // Builds the element tree from the paired XAML. Named child elements are null until
            // this call returns, so any code added here that touches them must come after it.
            InitializeComponent();
        }
    }
}
