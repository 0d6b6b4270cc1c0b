/*
 * Exposes five numbered gas slots, each made of an AITValveData, an AITMfcData, an
 * AITPressureSensorData and a Visibility, plus one ICommand, all as WPF dependency properties that
 * a host view can set or bind. The CLR properties are thin wrappers over GetValue and SetValue and
 * hold no state of their own. Every registration uses AffectsRender, so assigning any of these
 * properties invalidates the control's rendering. The only code that runs is the constructor,
 * which loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Torrozo.Core.Common.DeviceData;
namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ControlGasFlow.xaml 的交互逻辑
    /// </summary>
    public partial class ControlGasFlow : UserControl
    {
        /// <summary>
        /// The registered name "Gas1Valve" must match the CLR wrapper name for XAML and bindings to
        /// find the property. The default new AITValveData() is created once, when the type is
        /// initialized. That single object is then the default for every ControlGasFlow instance
        /// until a value is set, so writing into the default object of one control changes what
        /// every other unset control returns.
        /// </summary>
        public static readonly DependencyProperty Gas1ValveProperty = DependencyProperty.Register(
            "Gas1Valve", typeof(AITValveData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gas2 to Gas5 repeat the Gas1 registration, and only the name and static field differ. A
        /// further slot would need its own field and wrapper in the same pattern.
        /// </summary>
        public static readonly DependencyProperty Gas2ValveProperty = DependencyProperty.Register(
            "Gas2Valve", typeof(AITValveData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas3ValveProperty = DependencyProperty.Register(
            "Gas3Valve", typeof(AITValveData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas4ValveProperty = DependencyProperty.Register(
            "Gas4Valve", typeof(AITValveData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas5ValveProperty = DependencyProperty.Register(
            "Gas5Valve", typeof(AITValveData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The default is null, so Command stays null until a host sets or binds one. Nothing in
        /// this code-behind invokes it. Because of AffectsRender, swapping the command also
        /// invalidates rendering.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(ControlGasFlow), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// The flow-controller records follow the same rule as the valves: each property has one
        /// default AITMfcData object, shared by all instances until it is replaced.
        /// </summary>
        public static readonly DependencyProperty Gas1MFCProperty = DependencyProperty.Register(
            "Gas1MFC", typeof(AITMfcData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas2MFCProperty = DependencyProperty.Register(
            "Gas2MFC", typeof(AITMfcData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas3MFCProperty = DependencyProperty.Register(
            "Gas3MFC", typeof(AITMfcData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas4MFCProperty = DependencyProperty.Register(
            "Gas4MFC", typeof(AITMfcData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas5MFCProperty = DependencyProperty.Register(
            "Gas5MFC", typeof(AITMfcData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));



        /// <summary>
        /// Visibility is an enum, so the shared-default concern of the object properties does not
        /// apply here. Every slot starts as Visible, and a host hides a slot by setting Hidden or
        /// Collapsed.
        /// </summary>
        public static readonly DependencyProperty Gas1VisibleProperty = DependencyProperty.Register(
            "Gas1Visible", typeof(Visibility), typeof(ControlGasFlow), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas2VisibleProperty = DependencyProperty.Register(
            "Gas2Visible", typeof(Visibility), typeof(ControlGasFlow), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas3VisibleProperty = DependencyProperty.Register(
            "Gas3Visible", typeof(Visibility), typeof(ControlGasFlow), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas4VisibleProperty = DependencyProperty.Register(
            "Gas4Visible", typeof(Visibility), typeof(ControlGasFlow), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas5VisibleProperty = DependencyProperty.Register(
            "Gas5Visible", typeof(Visibility), typeof(ControlGasFlow), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Each pressure-sensor default, like the valve and flow-controller defaults, is a single
        /// AITPressureSensorData object shared by all instances until a value is assigned.
        /// </summary>
        public static readonly DependencyProperty Gas1PressureSensorProperty = DependencyProperty.Register(
            "Gas1PressureSensor", typeof(AITPressureSensorData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas2PressureSensorProperty = DependencyProperty.Register(
            "Gas2PressureSensor", typeof(AITPressureSensorData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas3PressureSensorProperty = DependencyProperty.Register(
            "Gas3PressureSensor", typeof(AITPressureSensorData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas4PressureSensorProperty = DependencyProperty.Register(
            "Gas4PressureSensor", typeof(AITPressureSensorData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Gas5PressureSensorProperty = DependencyProperty.Register(
            "Gas5PressureSensor", typeof(AITPressureSensorData), typeof(ControlGasFlow), new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// This is a wrapper only. XAML and bindings may call SetValue on Gas1ValveProperty
        /// directly without going through this setter, so validation or side effects placed here
        /// would be skipped; property metadata callbacks are the place for them.
        /// </summary>
        public AITValveData Gas1Valve
        {
            // For values that come through the property system, the cast cannot fail, because the
            // registration allows only AITValveData or null.
            get { return (AITValveData)GetValue(Gas1ValveProperty); }
            set { SetValue(Gas1ValveProperty, value); }
        }

        public AITValveData Gas2Valve
        {
            get { return (AITValveData)GetValue(Gas2ValveProperty); }
            set { SetValue(Gas2ValveProperty, value); }
        }

        public AITValveData Gas3Valve
        {
            get { return (AITValveData)GetValue(Gas3ValveProperty); }
            set { SetValue(Gas3ValveProperty, value); }
        }

        public AITValveData Gas4Valve
        {
            get { return (AITValveData)GetValue(Gas4ValveProperty); }
            set { SetValue(Gas4ValveProperty, value); }
        }
        public AITValveData Gas5Valve
        {
            get { return (AITValveData)GetValue(Gas5ValveProperty); }
            set { SetValue(Gas5ValveProperty, value); }
        }

        /// <summary>
        /// Returns null unless a command has been set or bound.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// This uses the same wrapper pattern for the AITMfcData of slots 1 to 5, reading the
        /// shared default until a value is assigned.
        /// </summary>
        public AITMfcData Gas1MFC
        {
            get { return (AITMfcData)GetValue(Gas1MFCProperty); }
            set { SetValue(Gas1MFCProperty, value); }
        }
        public AITMfcData Gas2MFC
        {
            get { return (AITMfcData)GetValue(Gas2MFCProperty); }
            set { SetValue(Gas2MFCProperty, value); }
        }
        public AITMfcData Gas3MFC
        {
            get { return (AITMfcData)GetValue(Gas3MFCProperty); }
            set { SetValue(Gas3MFCProperty, value); }
        }
        public AITMfcData Gas4MFC
        {
            get { return (AITMfcData)GetValue(Gas4MFCProperty); }
            set { SetValue(Gas4MFCProperty, value); }
        }
        public AITMfcData Gas5MFC
        {
            get { return (AITMfcData)GetValue(Gas5MFCProperty); }
            set { SetValue(Gas5MFCProperty, value); }
        }

        /// <summary>
        /// Unboxes the stored enum. Because the default is Visible, the getter never needs a null
        /// check.
        /// </summary>
        public Visibility Gas1Visible
        {
            get { return (Visibility)GetValue(Gas1VisibleProperty); }
            set { SetValue(Gas1VisibleProperty, value); }
        }

        public Visibility Gas2Visible
        {
            get { return (Visibility)GetValue(Gas2VisibleProperty); }
            set { SetValue(Gas2VisibleProperty, value); }
        }

        public Visibility Gas3Visible
        {
            get { return (Visibility)GetValue(Gas3VisibleProperty); }
            set { SetValue(Gas3VisibleProperty, value); }
        }

        public Visibility Gas4Visible
        {
            get { return (Visibility)GetValue(Gas4VisibleProperty); }
            set { SetValue(Gas4VisibleProperty, value); }
        }

        public Visibility Gas5Visible
        {
            get { return (Visibility)GetValue(Gas5VisibleProperty); }
            set { SetValue(Gas5VisibleProperty, value); }
        }

        /// <summary>
        /// These are pressure-sensor wrappers for slots 1 to 5. Replacing the object, not mutating
        /// it, is what triggers AffectsRender.
        /// </summary>
        public AITPressureSensorData Gas1PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas1PressureSensorProperty); }
            set { SetValue(Gas1PressureSensorProperty, value); }
        }

        public AITPressureSensorData Gas2PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas2PressureSensorProperty); }
            set { SetValue(Gas2PressureSensorProperty, value); }
        }

        public AITPressureSensorData Gas3PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas3PressureSensorProperty); }
            set { SetValue(Gas3PressureSensorProperty, value); }
        }
        public AITPressureSensorData Gas4PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas4PressureSensorProperty); }
            set { SetValue(Gas4PressureSensorProperty, value); }
        }

        public AITPressureSensorData Gas5PressureSensor
        {
            get { return (AITPressureSensorData)GetValue(Gas5PressureSensorProperty); }
            set { SetValue(Gas5PressureSensorProperty, value); }
        }

        /// <summary>
        /// The static registrations are already complete by the time any instance is constructed.
        /// </summary>
        public ControlGasFlow()
        {
            // Loads the companion XAML and any bindings it declares. Until this runs, the visual
            // tree is empty.
            InitializeComponent();
        }
    }
}
