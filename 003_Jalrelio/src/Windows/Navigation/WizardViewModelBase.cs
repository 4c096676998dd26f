/*
 * Base view model for wizard pages. It holds whether cancelling and going back are allowed, plus
 * the text, command and visibility of a wizard action, each with a protected setter that goes
 * through Set.
 */
using System.Windows.Input;

namespace Jalrelio.Windows.Navigation {
    public abstract class WizardViewModelBase : NavigationViewModelBase, IWizardViewModel {
        private bool _allowCancel;
        private bool _allowGoBack;
        private bool _wizardVisible;
        private string _wizardText;
        private ICommand _wizardCommand;
        public bool AllowCancel { get { return _allowCancel; } protected set { Set(ref _allowCancel, value); } }

        public bool AllowGoBack { get { return _allowGoBack; } protected set { Set(ref _allowGoBack, value); } }

        /// <summary>
        /// Reads false whenever WizardCommand is null, whatever the stored flag says.
        /// </summary>
        public bool WizardVisible { get { return _wizardCommand != null && _wizardVisible; } protected set { Set(ref _wizardVisible, value); } }

        public string WizardText { get { return _wizardText; } protected set { Set(ref _wizardText, value); } }

        public ICommand WizardCommand { get { return _wizardCommand; } protected set { bool visibleBefore = WizardVisible; Set(ref _wizardCommand, value); if (WizardVisible != visibleBefore) RaisePropertyChanged(nameof(WizardVisible)); } }

        /// <summary>
        /// The flags start true, while text and command start null, so WizardVisible is false until
        /// a command is set.
        /// </summary>
        protected WizardViewModelBase() : base() {
            _allowCancel = true;
            _allowGoBack = true;
            _wizardVisible = true;
        }
    } // class WizardViewModelBase
} // namespace Jalrelio.Windows.Navigation
