/*
 * Drives a templated ring indicator through two visual-state groups: size (Large or Small) from
 * IsLarge, and activity (Active or Inactive) from IsActive. The property-change callbacks and
 * OnApplyTemplate both call UpdateSizeState and UpdateActiveState, so the states are right whether
 * a value changes before or after the template exists. Visibility is tied to activity: showing the
 * control turns IsActive on and hiding it turns it off. Each instance owns a TemplateSettings
 * object, which is refreshed with the current width and IsLarge whenever the rendered width
 * changes.
 */
namespace Jalrelio.Windows.Controls.Metro
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Jalrelio.Windows.Controls.Metro.Primitives;
    /// <summary>
    /// 小圈
    /// </summary>
    [TemplateVisualState(Name = VSN_Large, GroupName = "SizeStates")]
    [TemplateVisualState(Name = VSN_Small, GroupName = "SizeStates")]
    [TemplateVisualState(Name = VSN_Active, GroupName = "ActiveStates")]
    [TemplateVisualState(Name = VSN_Inactive, GroupName = "ActiveStates")]
    public sealed class ProgressRing : Control
    {
        /// <summary>
        /// These names must match the VisualState names in the control template. On a mismatch
        /// GoToState returns false and the ring stays in its previous state.
        /// </summary>
        private const String VSN_Large = "Large";
        private const String VSN_Small = "Small";
        private const String VSN_Active = "Active";
        private const String VSN_Inactive = "Inactive";
        public static readonly DependencyProperty IsActiveProperty;
        public static readonly DependencyProperty IsLargeProperty;
        /// <summary>
        /// The key is private, so only this class can assign TemplateSettings; outside code sees
        /// only the read-only TemplateSettingsProperty.
        /// </summary>
        private static readonly DependencyPropertyKey TemplateSettingsPropertyKey;
        public static readonly DependencyProperty TemplateSettingsProperty;
        public Boolean IsActive
        {
            get { return (Boolean)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
        public Boolean IsLarge
        {
            get { return (Boolean)GetValue(IsLargeProperty); }
            set { SetValue(IsLargeProperty, value); }
        }
        public ProgressRingTemplateSettings TemplateSettings
        {
            get { return (ProgressRingTemplateSettings)GetValue(TemplateSettingsProperty); }
            private set { SetValue(TemplateSettingsPropertyKey, value); }
        }
        static ProgressRing()
        {
            IsActiveProperty = DependencyProperty.Register(
                "IsActive",
                typeof(Boolean),
                typeof(ProgressRing),
                new FrameworkPropertyMetadata(false, OnIsActiveChanged));
            IsLargeProperty = DependencyProperty.Register(
                "IsLarge",
                typeof(Boolean),
                typeof(ProgressRing),
                new PropertyMetadata(false, OnIsLargeChanged));
            TemplateSettingsPropertyKey = DependencyProperty.RegisterReadOnly(
                "TemplateSettings",
                typeof(ProgressRingTemplateSettings),
                typeof(ProgressRing),
                new PropertyMetadata(null));
            TemplateSettingsProperty = TemplateSettingsPropertyKey.DependencyProperty;
            // Hooks Visibility so that showing or hiding the ring flips IsActive; see
            // OnVisibilityChanged.
            VisibilityProperty.OverrideMetadata(typeof(ProgressRing),
                new FrameworkPropertyMetadata(OnVisibilityChanged));
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ProgressRing),
                new FrameworkPropertyMetadata(typeof(ProgressRing)));
        }
        public ProgressRing()
        {
            // The registered default is null, so each ring gets its own settings object here,
            // before any size change arrives.
            TemplateSettings = new ProgressRingTemplateSettings();
        }
        public override void OnApplyTemplate()
        {
            // GoToState needs the applied template, so the initial states are pushed here. Values
            // changed before the template existed take effect only when this runs.
            base.OnApplyTemplate();
            UpdateSizeState();
            UpdateActiveState();
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Only width changes refresh TemplateSettings; a resize that changes only the height
            // leaves them as they are.
            if (sizeInfo.WidthChanged)
            {
                TemplateSettings.Invalidate(this.ActualWidth, IsLarge);
            }
        }
        private void UpdateSizeState()
        {
            // useTransitions is false, so the state is applied at once, with no animated
            // transition.
            VisualStateManager.GoToState(this, IsLarge ? VSN_Large : VSN_Small, false);
        }
        private void UpdateActiveState()
        {
            VisualStateManager.GoToState(this, IsActive ? VSN_Active : VSN_Inactive, false);
        }
        private static void OnVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Visible sets IsActive to true with SetCurrentValue. Hidden or Collapsed set it to false
            // with SetCurrentValue, which keeps any binding or local value as its source. For
            // example, Collapsed makes IsActive false, OnIsActiveChanged runs, and the Inactive
            // state is applied.
            if ((Visibility)e.NewValue == Visibility.Visible)
            {
                d.SetCurrentValue(IsActiveProperty, true);
            }
            else
            {
                d.SetCurrentValue(IsActiveProperty, false);
            }
        }
        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProgressRing).UpdateActiveState();
        }
        private static void OnIsLargeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProgressRing).UpdateSizeState();
        }
    }
}
