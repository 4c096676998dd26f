/*
 * Navigation window for wizards that lets the current wizard view model decide whether the window
 * may be closed. On construction it enables NavigationAdapter on itself, binds WizardDataContext
 * to the adapter's NavigationDataContext attached property, and binds AllowCancel through that to
 * the view model's AllowCancel. When AllowCancel changes, the Close item of the native system menu
 * is greyed out or enabled again, and while it is false every close request is cancelled.
 * Class-level command bindings send Refresh to the navigation service and Close to Close().
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;

namespace Jalrelio.Windows.Navigation {
    public class WizardWindow : NavigationWindow {
        /// <summary>
        /// Holds the view model taken from the navigation data context; it is the first step of the
        /// AllowCancel binding path.
        /// </summary>
        internal static readonly DependencyProperty WizardDataContextProperty;
        internal static readonly DependencyProperty AllowCancelProperty;
        private bool AllowCancel { get { return (bool)GetValue(AllowCancelProperty); } }

        static WizardWindow() {
            WizardDataContextProperty = DependencyProperty.Register("WizardDataContext", typeof(WizardViewModelBase), typeof(WizardWindow), new PropertyMetadata(null));
            // Defaults to true, and the callback runs only on a change, so the system menu is left
            // alone until the bound value becomes false or changes back.
            AllowCancelProperty = DependencyProperty.Register("AllowCancel", typeof(bool), typeof(WizardWindow), new PropertyMetadata(true, OnAllowCancelChanged));
            var t = typeof(WizardWindow);
            var h = new ExecutedRoutedEventHandler(OnExecutedRoutedEvent);
            DefaultStyleKeyProperty.OverrideMetadata(t, new FrameworkPropertyMetadata(typeof(WizardWindow)));
            // Registered once per class, so every WizardWindow handles these commands without
            // instance bindings; both go to OnExecutedRoutedEvent.
            CommandManager.RegisterClassCommandBinding(t, new CommandBinding(NavigationCommands.Refresh, h));
            CommandManager.RegisterClassCommandBinding(t, new CommandBinding(ApplicationCommands.Close, h));
        } // WizardWindow() {...}

        public WizardWindow() {
            InitializeComponent();
        } // WizardWindow() {...}

        protected override void OnClosing(CancelEventArgs e) {
            // When cancelling is not allowed, the close is refused and base.OnClosing is skipped,
            // so Closing handlers are not raised; this also blocks the Close command, which ends
            // in Close().
            if(AllowCancel) base.OnClosing(e);
            else e.Cancel = true;
        } // protected override void OnClosing(CancelEventArgs e) {...}

        /// <summary>
        /// The path (0).(1) walks WizardDataContext and then the view model's CLR AllowCancel, so
        /// AllowCancel follows whichever view model is current.
        /// </summary>
        private void InitializeComponent() {
            var p = new PropertyPath("(0).(1)", WizardDataContextProperty, typeof(WizardViewModelBase).GetProperty("AllowCancel"));
            NavigationAdapter.SetIsEnabled(this, true);
            BindingOperations.SetBinding(this, WizardDataContextProperty, new Binding { Path = new PropertyPath(NavigationAdapter.NavigationDataContextProperty), Source = this });
            BindingOperations.SetBinding(this, AllowCancelProperty, new Binding { Path = p, Source = this });
        } // private void InitializeComponent() {...}

        private void OnRefresh() {
            NavigationService.Refresh();
        } // private void OnRefresh() {...}

        private void OnClose() {
            Close();
        } // private void OnClose() {...}

        private static IntPtr GetHWnd(WizardWindow wizardWindow) {
            var wih = new WindowInteropHelper(wizardWindow);
            var hWnd = wih.Handle;
            // A window that has not been shown has no handle yet; EnsureHandle creates one so the
            // system menu can be changed early.
            if(hWnd == IntPtr.Zero)
                hWnd = wih.EnsureHandle();
            return hWnd;
        } // private static IntPtr GetHWnd(WizardWindow wizardWindow) {...}

        private static void OnAllowCancelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            IntPtr hWnd = GetHWnd(d as WizardWindow);
            IntPtr hMenu = NativeMethods.GetSystemMenu(hWnd, false);
            // Enabling passes MF_BYCOMMAND (0), which EnableMenuItem also reads as enabled;
            // disabling passes MF_GRAYED.
            uint uIDEnableItem = (uint)((bool)e.NewValue ? NativeMethods.MF_BYCOMMAND : NativeMethods.MF_GRAYED);
            NativeMethods.EnableMenuItem(hMenu, NativeMethods.SC_CLOSE, uIDEnableItem);
        } // private static void OnAllowCancelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {...}

        private static void OnExecutedRoutedEvent(object sender, ExecutedRoutedEventArgs e) {
            var target = sender as WizardWindow;
            if(target != null) {
                var command = e.Command;
                if(command == NavigationCommands.Refresh)
                    target.OnRefresh();
                else if(command == ApplicationCommands.Close)
                    target.OnClose();
                else throw new NotSupportedException("对于标准命令，仅支持 NavigationCommands.Refresh、ApplicationCommands.Close。");
            }
        } // private static void OnExecutedRoutedEvent(object sender, ExecutedRoutedEventArgs e) {...}

        private sealed class NativeMethods {
            internal const uint /*EnableMenuItem*/ MF_BYCOMMAND = 0x00000000;
            internal const uint /*EnableMenuItem*/ MF_GRAYED = 0x00000001;
            internal const uint /*WM_SYSCOMMAND*/ SC_CLOSE = 0xF060;
            [DllImport("user32.dll")] internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
            [DllImport("user32.dll")] internal static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
        } // private sealed class WizardWindow.NativeMethods {...}
    } // public class WizardWindow : NavigationWindow {...}
} // namespace Jalrelio.Windows.Navigation
