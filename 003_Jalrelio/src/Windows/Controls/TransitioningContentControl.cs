/*
 * Switches content with an animated handoff. When Content changes, the control renders its current
 * look into a frozen bitmap and shows it in the image template part. It then puts the new content
 * into the content part, resets to the Normal visual state and plays the state named by
 * Transition. The template parts are fetched in OnApplyTemplate, so content changes made before a
 * template is applied only update Content, with no snapshot or animation. The template must define
 * visual states whose names match the Transition values.
 */
namespace Jalrelio.Windows.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    [TemplatePart(Name = PART_PreviousContentSnapshot, Type = typeof(Image))]
    [TemplatePart(Name = PART_CurrentContent, Type = typeof(ContentControl))]
    public sealed class TransitioningContentControl : ContentControl
    {
        #region Constants

        // Template Parts

        private const string PART_PreviousContentSnapshot = "PART_PreviousContentSnapshot";
        private const string PART_CurrentContent = "PART_CurrentContent";

        // Visual State Manager

        private const string VSN_Normal = "Normal";
        private const string VSN_Fade = "Fade";
        #endregion
        #region Properties

        /// <summary>
        /// Names the visual state entered after each content change and defaults to Fade; any
        /// string is accepted, and a name the template lacks makes GoToState change nothing.
        /// </summary>
        public string Transition
        {
            get { return (string)GetValue(TransitionProperty); }
            set { SetValue(TransitionProperty, value); }
        }

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty TransitionProperty
            = DependencyProperty.Register("Transition",
                                          typeof(string),
                                          typeof(TransitioningContentControl),
                                          new PropertyMetadata(VSN_Fade));

        #endregion
        #region Fields

        private Image previousContentSnapshot;   // Template Part
        private ContentControl currentContent;   // Template Part

        #endregion

        #region Constructors

        /// <summary>
        /// Points default style lookup at this type, so the theme style that supplies the two
        /// template parts is used instead of the ContentControl style.
        /// </summary>
        static TransitioningContentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TransitioningContentControl), new FrameworkPropertyMetadata(typeof(TransitioningContentControl)));
        }

        #endregion
        #region Methods
        #region Public Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A missing part, or one of another type, leaves the field null through the as cast,
            // and OnContentChanged then skips the transition.
            previousContentSnapshot = GetTemplateChild(PART_PreviousContentSnapshot) as Image;
            currentContent = GetTemplateChild(PART_CurrentContent) as ContentControl;

            if (currentContent != null)
            {
                // Content set before the template was applied was not forwarded to the part,
                // so it is copied over here.
                currentContent.Content = Content;
            }

            // Enters Normal without animation so the first display plays no transition.
            VisualStateManager.GoToState(this, VSN_Normal, false);
        }

        #endregion
        #region Protected Methods

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);

            // Before the template is applied, or when a part is missing, the change is only
            // recorded by the base class.
            if (currentContent == null || previousContentSnapshot == null) return;
            // The snapshot must be taken before the new content goes into the part, or it
            // would capture the new content instead of the old.
            previousContentSnapshot.Source = GetCurrentContentSnapshot();
            currentContent.Content = newContent;

            // Jumping to Normal without animation first means a repeated change to the same
            // Transition state restarts its storyboard instead of being ignored as the current
            // state.
            VisualStateManager.GoToState(this, VSN_Normal, false);
            VisualStateManager.GoToState(this, Transition, true);
        }
        #endregion
        #region Private Methods

        private ImageSource GetCurrentContentSnapshot()
        {

            // The pixel size is the layout size truncated at 96 DPI, so 200.7 by 50.2 gives a 200
            // by 50 bitmap; a control not yet laid out has zero size, which RenderTargetBitmap
            // rejects, so no snapshot is taken then.
            if ((int)ActualWidth <= 0 || (int)ActualHeight <= 0) return null;
            var bitmap = new RenderTargetBitmap(
                (int)ActualWidth,
                (int)ActualHeight,
                96, 96,
                PixelFormats.Default);

            bitmap.Render(this);
            // Freezing makes the bitmap read-only, so it can serve as the image source without
            // change tracking.
            bitmap.Freeze();
            return bitmap;
        }
        #endregion
        #endregion
    }
}
