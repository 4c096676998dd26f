/*
 * Base class for wizard views, with DataContext typed as WizardViewModelBase.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace Jalrelio.Windows.Navigation {
    public abstract class WizardViewBase : NavigationViewBase, IWizardView<WizardViewModelBase> {
        /// <summary>
        /// Hides the base DataContext but reads the same property; the getter throws
        /// InvalidCastException when another object type is stored there.
        /// </summary>
        public new WizardViewModelBase DataContext { get { return (WizardViewModelBase)GetValue(DataContextProperty); } set { SetValue(DataContextProperty, value); } }
    } // class WizardViewBase
} // namespace Jalrelio.Windows.Navigation
