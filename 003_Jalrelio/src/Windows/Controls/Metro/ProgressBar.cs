/*
 * Implements a range control that draws progress in one of two ways. While IsIndeterminate is
 * false, an indicator element's width tracks Value between Minimum and Maximum. While it is true,
 * a repeating storyboard slides a container and five staggered dots across the bar. That
 * storyboard is built in code from positions held in TemplateSettings, which are recomputed from
 * the rendered width, and it is swapped into the template's Indeterminate visual state whenever
 * the width changes. IsIndeterminate, ShowError and ShowPaused are kept mutually exclusive, and
 * the Visibility override ties the animated mode to whether the control is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Jalrelio.Collections.Generic;
using Jalrelio.Windows.Controls.Metro.Primitives;
using VisualStates = System.Windows.VisualStateManager;
using VisualTransitions = System.Windows.VisualStateManager;
using VSG = System.Windows.VisualStateGroup;

namespace Jalrelio.Windows.Controls.Metro
{
  /// <summary>
  /// The template is expected to declare a CommonStates group on its layout root holding every
  /// state name used below, not only the two listed here, because UpdateIndeterminateStoryboard
  /// looks the group up by that name.
  /// </summary>
  [TemplateVisualState(GroupName = ProgressBar.VSGN_CommonStates, Name = ProgressBar.VSN_Determinate)]
  [TemplateVisualState(GroupName = ProgressBar.VSGN_CommonStates, Name = ProgressBar.VSN_Indeterminate)]
  [TemplatePart(Name = ProgressBar.PART_LayoutRoot, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = ProgressBar.PART_DeterminateRoot, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = ProgressBar.PART_Indicator, Type = typeof(FrameworkElement))]
  public sealed class ProgressBar : RangeBase
  {
    private const string VSGN_CommonStates = "CommonStates";

    private const string VSN_Determinate = "Determinate";
    private const string VSN_Indeterminate = "Indeterminate";
    /// <summary>
    /// Updating is entered only as a brief detour in UpdateIndeterminateStoryboard, so that
    /// returning to Indeterminate counts as a real state change.
    /// </summary>
    private const string VSN_Updating = "Updating";
    private const string VSN_Error = "Error";

    private const string VSN_Paused = "Paused";

    private const string PART_LayoutRoot = "PART_LayoutRoot";

    /// <summary>
    /// Not fetched in OnApplyTemplate; it is reached only as a storyboard target name, so the
    /// template must give an element this exact name.
    /// </summary>
    private const string PART_IndeterminateRoot = "PART_IndeterminateRoot";

    private const string PART_DeterminateRoot = "PART_DeterminateRoot";

    private const string PART_Indicator = "PART_Indicator";

    /// <summary>
    /// These three flags are exclusive: each property's callback clears the other two whenever it
    /// becomes true.
    /// </summary>
    public static readonly DependencyProperty IsIndeterminateProperty;
    public static readonly DependencyProperty ShowErrorProperty;
    public static readonly DependencyProperty ShowPausedProperty;

    /// <summary>
    /// The key is kept private so only the control can assign TemplateSettings, while the public
    /// property lets templates read it.
    /// </summary>
    private static readonly DependencyPropertyKey TemplateSettingsPropertyKey;
    public static readonly DependencyProperty TemplateSettingsProperty;

    /// <summary>
    /// Cached once and shared by every animation built here; PP_TTX targets TranslateTransform.X,
    /// so each element named as its target must itself be a TranslateTransform.
    /// </summary>
    private static readonly PropertyPath PP_TTX;
    private static readonly PropertyPath PP_Opacity;

    /// <summary>
    /// Null until OnApplyTemplate runs, and still null if the template lacks the part or it is not
    /// a FrameworkElement; UpdateDeterminateIndicator checks for that.
    /// </summary>
    private FrameworkElement layoutRoot, determinateRoot, indicator;

    public bool IsIndeterminate
    {
      get { return (bool)GetValue(ProgressBar.IsIndeterminateProperty); }
      set { SetValue(ProgressBar.IsIndeterminateProperty, value); }
    }

    public bool ShowError
    {
      get { return (bool)GetValue(ProgressBar.ShowErrorProperty); }
      set { SetValue(ProgressBar.ShowErrorProperty, value); }
    }

    public bool ShowPaused
    {
      get { return (bool)GetValue(ProgressBar.ShowPausedProperty); }
      set { SetValue(ProgressBar.ShowPausedProperty, value); }
    }

    public ProgressBarTemplateSettings TemplateSettings
    {
      get { return (ProgressBarTemplateSettings)GetValue(ProgressBar.TemplateSettingsProperty); }
      private set { SetValue(ProgressBar.TemplateSettingsPropertyKey, value); }
    }

    static ProgressBar()
    {
      IsIndeterminateProperty = DependencyProperty
        .Register("IsIndeterminate",
                  typeof(bool),
                  typeof(ProgressBar),
                  new PropertyMetadata(false, OnIsIndeterminateChanged));
      ShowErrorProperty = DependencyProperty
        .Register("ShowError",
                  typeof(bool),
                  typeof(ProgressBar),
                  new PropertyMetadata(false, OnShowErrorChanged));
      ShowPausedProperty = DependencyProperty
        .Register("ShowPaused",
                  typeof(bool),
                  typeof(ProgressBar),
                  new PropertyMetadata(false, OnShowPausedChanged));
      TemplateSettingsPropertyKey = DependencyProperty
        .RegisterReadOnly("TemplateSettings",
                          typeof(ProgressBarTemplateSettings),
                          typeof(ProgressBar),
                          new PropertyMetadata((PropertyChangedCallback)null));
      // The public read-only identifier is taken from the key so GetValue and SetValue through the
      // key refer to the same property.
      TemplateSettingsProperty = TemplateSettingsPropertyKey.DependencyProperty;

      PP_TTX = new PropertyPath(TranslateTransform.XProperty);
      PP_Opacity = new PropertyPath(OpacityProperty);

      // Only a changed-callback is added for this type, so every show or hide passes through
      // OnVisibilityChanged.
      VisibilityProperty
        .OverrideMetadata(typeof(ProgressBar), new FrameworkPropertyMetadata(OnVisibilityChanged));

      DefaultStyleKeyProperty
        .OverrideMetadata(typeof(ProgressBar),
                          new FrameworkPropertyMetadata(typeof(ProgressBar)));
    }

    public ProgressBar()
    {
      // Each instance gets its own settings object, which OnRenderSizeChanged later invalidates
      // with the current width.
      TemplateSettings = new ProgressBarTemplateSettings();
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // The as-casts turn a missing or wrongly typed part into null instead of throwing.
      layoutRoot = GetTemplateChild(PART_LayoutRoot) as FrameworkElement;
      determinateRoot = GetTemplateChild(PART_DeterminateRoot) as FrameworkElement;
      indicator = GetTemplateChild(PART_Indicator) as FrameworkElement;
    }

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
      base.OnRenderSizeChanged(sizeInfo);

      // Only width feeds the stored positions and the indicator size, so a height-only change does
      // no work.
      if (sizeInfo.WidthChanged)
      {
        // This must run before the storyboard is rebuilt, because BuildIndeterminateStoryboard
        // reads its positions from TemplateSettings.
        TemplateSettings.Invalidate(ActualWidth);
        UpdateIndeterminateStoryboard();

        UpdateDeterminateIndicator();
      }
    }

    protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
    {
      base.OnMinimumChanged(oldMinimum, newMinimum);

      UpdateDeterminateIndicator();
    }

    protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
    {
      base.OnMaximumChanged(oldMaximum, newMaximum);

      UpdateDeterminateIndicator();
    }

    protected override void OnValueChanged(double oldValue, double newValue)
    {
      base.OnValueChanged(oldValue, newValue);

      UpdateDeterminateIndicator();
    }

    /// <summary>
    /// Picks the base state from IsIndeterminate alone; the Error and Paused callbacks use it to
    /// return there once their flag is cleared.
    /// </summary>
    private void UpdateVisualState()
    {
      VisualStates.GoToState(this, IsIndeterminate ? VSN_Indeterminate : VSN_Determinate, true);
    }

    private void UpdateDeterminateIndicator()
    {
      // The width is left alone while the animated mode is showing; OnIsIndeterminateChanged
      // recomputes it when that mode ends.
      if (!IsIndeterminate && determinateRoot != null && indicator != null)
      {
        double maximum = Maximum;
        double minimum = Minimum;
        double value = Value;
        // RangeBase keeps Value between Minimum and Maximum, so the fraction stays between 0 and
        // 1; for example Minimum 0, Maximum 200 and Value 50 give 0.25, and a 300-wide root gives
        // a 75-wide indicator. When Maximum equals Minimum, 1 is used to avoid dividing by zero
        // and the bar is drawn full.
        double percent = maximum <= minimum ? 1 : ((value - minimum) / (maximum - minimum));

        indicator.Width = percent * determinateRoot.ActualWidth;
      }
    }

    private void UpdateIndeterminateStoryboard()
    {
      // Finds the template's Indeterminate VisualState so its Storyboard can be replaced with one
      // sized to the new width.
      var visualStateGroups = VisualStateManager.GetVisualStateGroups(layoutRoot);

      VSG common = visualStateGroups.Cast<VSG>().FirstOrDefault((VisualStateGroup) => VisualStateGroup.Name == VSGN_CommonStates);
      VisualState indeterminate = common.States.Cast<VisualState>().FirstOrDefault((VisualState) => VisualState.Name == VSN_Indeterminate);

      // VisualStateManager ignores a request for the state already current, so leaving for
      // Updating first makes the later return to Indeterminate start the new storyboard.
      if (IsIndeterminate)
      {
        VisualStates.GoToState(this, VSN_Updating, true);
      }

      indeterminate.Storyboard = BuildIndeterminateStoryboard();

      // Moves to Indeterminate, which begins the freshly assigned storyboard; when the animated
      // mode is off the current Determinate, Error or Paused state is kept.
      if (IsIndeterminate)
      {
        UpdateVisualState();
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods."), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    private Storyboard BuildIndeterminateStoryboard()
    {
      // The children are 2 container animations, 15 dot animations and 1 determinate-root
      // animation. With no Duration set, a storyboard lasts as long as its longest child, here the
      // 3.917 second container slide, so each repeat lasts 3.917 seconds.
      var storyboard = new Storyboard();

      TimelineCollection timelines = storyboard.Children;
      timelines.AddRange(ProgressBar.BuildIndeterminateRootPositionAnimation(TemplateSettings));
      timelines.AddRange(BuildParticlesAnimatable(TemplateSettings));
      timelines.Add(ProgressBar.BuildDeterminateRootAnimation());

      storyboard.RepeatBehavior = RepeatBehavior.Forever;
      // Freezing makes the storyboard read-only, so a width change builds a new one here instead
      // of editing this instance.
      storyboard.Freeze();

      return storyboard;
    }

    private void OnIsIndeterminateChanged(bool newValue)
    {
      if (newValue)
      {
        // SetCurrentValue leaves any bindings on the other flags in place. Their callbacks run
        // with false and call UpdateVisualState, which already sees IsIndeterminate as true.
        SetCurrentValue(ShowErrorProperty, false);
        SetCurrentValue(ShowPausedProperty, false);

        // Entered after the other flags are cleared, so this state is the one left current.
        VisualStates.GoToState(this, VSN_Indeterminate, true);
      }
      else
      {
        // The indicator is resized first because it was skipped while the animated mode was on.
        UpdateDeterminateIndicator();
        VisualStates.GoToState(this, VSN_Determinate, true);
      }
    }

    private void OnShowErrorChanged(bool newValue)
    {
      if (newValue)
      {
        SetCurrentValue(ShowPausedProperty, false);
        // Clearing IsIndeterminate makes its callback move to Determinate. The Error state is
        // entered last so it wins.
        SetCurrentValue(IsIndeterminateProperty, false);

        VisualStates.GoToState(this, VSN_Error, true);
      }
      else
      {
        // On clearing, the base state comes back from IsIndeterminate, which is already false if
        // Error had been set through this property.
        UpdateVisualState();
      }
    }

    private void OnShowPausedChanged(bool newValue)
    {
      if (newValue)
      {
        SetCurrentValue(ShowErrorProperty, false);
        // As with Error, the other flags are cleared first and Paused is entered last so it stays
        // current.
        SetCurrentValue(IsIndeterminateProperty, false);

        VisualStates.GoToState(this, VSN_Paused, true);
      }
      else
      {
        UpdateVisualState();
      }
    }

    private static DoubleAnimation[] BuildIndeterminateRootPositionAnimation(ProgressBarTemplateSettings templateSettings)
    {
      // The first animation slides the container's X from the start to the end position over 3.917
      // seconds. The second has no From and zero duration, so it snaps the indeterminate root's
      // opacity to 1 at once.
      var result = new[]
                   {
                     new DoubleAnimation(
                       templateSettings.ContainerAnimationStartPosition,
                       templateSettings.ContainerAnimationEndPosition,
                       "0:0:3.917".ToDuration()),
                     new DoubleAnimation(1, "0".ToDuration())
                   };

      Storyboard.SetTargetName(result[0], "IRT");
      Storyboard.SetTargetProperty(result[0], PP_TTX);

      Storyboard.SetTargetName(result[1], PART_IndeterminateRoot);
      Storyboard.SetTargetProperty(result[1], PP_Opacity);

      result[0].Freeze();
      result[1].Freeze();

      return result;
    }

    private static List<DoubleAnimationUsingKeyFrames> BuildParticlesAnimatable(ProgressBarTemplateSettings templateSettings)
    {
      // The capacity of 15 matches three data sets of five keyed targets each.
      var result = new List<DoubleAnimationUsingKeyFrames>(15);
      var tuples = new[]
                   {
                     Tuple.Create(PP_TTX, GetParticlesAnimatableData(templateSettings)),
                     Tuple.Create(PP_Opacity, GetParticlesOpacityAnimatableData()),
                     Tuple.Create(PP_TTX, GetParticlesBorderAnimatableData())
                   };
      DoubleAnimationUsingKeyFrames keyTimes;
      EasingDoubleKeyFrame easingKeyFrame;
      SplineDoubleKeyFrame splineKeyFrame;
      // Each tuple pairs the property to animate with a table mapping a template element name to
      // its key frames. Every table entry becomes one DoubleAnimationUsingKeyFrames aimed at that
      // name.
      foreach (Tuple<PropertyPath, Dictionary<string, List<Tuple<string, double, KeySpline>>>> tuple in tuples)
      {
        foreach (var target in tuple.Item2)
        {
          keyTimes = new DoubleAnimationUsingKeyFrames();
          foreach (Tuple<string, double, KeySpline> keyFrame in target.Value)
          {
            // A frame with no spline becomes an EasingDoubleKeyFrame without an easing function,
            // which moves linearly; a frame with a spline becomes a SplineDoubleKeyFrame.
            if (keyFrame.Item3 == null)
            {
              easingKeyFrame = new EasingDoubleKeyFrame(keyFrame.Item2, keyFrame.Item1.ToKeyTime());
              easingKeyFrame.Freeze();

              keyTimes.KeyFrames.Add(easingKeyFrame);
            }
            else
            {
              splineKeyFrame = new SplineDoubleKeyFrame(keyFrame.Item2, keyFrame.Item1.ToKeyTime(), keyFrame.Item3);
              splineKeyFrame.Freeze();

              keyTimes.KeyFrames.Add(splineKeyFrame);
            }
          }

          Storyboard.SetTargetName(keyTimes, target.Key);
          Storyboard.SetTargetProperty(keyTimes, tuple.Item1);
          // Frames and animation are frozen before being added, so the later storyboard Freeze
          // finds nothing left to change.
          keyTimes.Freeze();

          result.Add(keyTimes);
        }
      }

      return result;
    }

    private static DoubleAnimation BuildDeterminateRootAnimation()
    {
      // Sets the determinate root's opacity to 0 at once while the Indeterminate state runs.
      // Leaving that state stops the storyboard, which releases the held opacity.
      var animation = new DoubleAnimation(0, "0".ToDuration());
      Storyboard.SetTargetName(animation, PART_DeterminateRoot);
      Storyboard.SetTargetProperty(animation, PP_Opacity);
      animation.Freeze();

      return animation;
    }

    private static Dictionary<string, List<Tuple<string, double, KeySpline>>> GetParticlesAnimatableData(ProgressBarTemplateSettings templateSettings)
    {
      var result = new Dictionary<string, List<Tuple<string, double, KeySpline>>>(5);
      // The control points (0.4,0) and (0.6,1) make each dot start and finish its move slowly and
      // move fastest midway.
      var keySpline = "0.4,0,0.6,1".ToKeySpline();
      var start = new Tuple<string, double, KeySpline>("0:0:0.000", 0, null);
      double fWell = templateSettings.ParticleAnimationWellPosition;
      double fFinal = templateSettings.ParticleAnimationEndPosition;

      // Each dot holds at 0 until its offset, eases to the well position over one second, rests
      // there one second, then eases to the end position over one second. Offsets step by about
      // 0.167 seconds, so R2T moves at 0.167, 1.167, 2.167 and 3.167, and the last dot finishes at
      // 3.667, before the 3.917 second cycle ends.
      result["R1T"] = new List<Tuple<string, double, KeySpline>>
                      {
                        start,
                        new Tuple<string, double, KeySpline>("0:0:0", 0, null),
                        new Tuple<string, double, KeySpline>("0:0:1", fWell, keySpline),
                        new Tuple<string, double, KeySpline>("0:0:2", fWell, null),
                        new Tuple<string, double, KeySpline>("0:0:3", fFinal, keySpline)
                      };
      result["R2T"] = new List<Tuple<string, double, KeySpline>>
                      {
                        start,
                        new Tuple<string, double, KeySpline>("0:0:0.167", 0, null),
                        new Tuple<string, double, KeySpline>("0:0:1.167", fWell, keySpline),
                        new Tuple<string, double, KeySpline>("0:0:2.167", fWell, null),
                        new Tuple<string, double, KeySpline>("0:0:3.167", fFinal, keySpline)
                      };
      result["R3T"] = new List<Tuple<string, double, KeySpline>>
                      {
                        start,
                        new Tuple<string, double, KeySpline>("0:0:0.333", 0, null),
                        new Tuple<string, double, KeySpline>("0:0:1.333", fWell, keySpline),
                        new Tuple<string, double, KeySpline>("0:0:2.333", fWell, null),
                        new Tuple<string, double, KeySpline>("0:0:3.333", fFinal, keySpline)
                      };
      result["R4T"] = new List<Tuple<string, double, KeySpline>>
                      {
                        start,
                        new Tuple<string, double, KeySpline>("0:0:0.5", 0, null),
                        new Tuple<string, double, KeySpline>("0:0:1.5", fWell, keySpline),
                        new Tuple<string, double, KeySpline>("0:0:2.5", fWell, null),
                        new Tuple<string, double, KeySpline>("0:0:3.5", fFinal, keySpline)
                      };
      result["R5T"] = new List<Tuple<string, double, KeySpline>>
                      {
                        start,
                        new Tuple<string, double, KeySpline>("0:0:0.667", 0, null),
                        new Tuple<string, double, KeySpline>("0:0:1.667", fWell, keySpline),
                        new Tuple<string, double, KeySpline>("0:0:2.667", fWell, null),
                        new Tuple<string, double, KeySpline>("0:0:3.667", fFinal, keySpline)
                      };

      return result;
    }

    private static Dictionary<string, List<Tuple<string, double, KeySpline>>> GetParticlesOpacityAnimatableData()
    {
      var result = new Dictionary<string, List<Tuple<string, double, KeySpline>>>(5);
      // Pairs of frames at the same time make instant steps, not fades. For example R2 stays at 0
      // until 0.167, jumps to 1, and drops back to 0 at 3.167, so each dot is shown only during
      // its three seconds of travel. R1 starts visible because its offset is zero.
      result["R1"] = new List<Tuple<string, double, KeySpline>>
                     {
                       new Tuple<string, double, KeySpline>("0:0:0.0", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.0", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.0", 0, null)
                     };
      result["R2"] = new List<Tuple<string, double, KeySpline>>
                     {
                       new Tuple<string, double, KeySpline>("0:0:0.000", 0, null),
                       new Tuple<string, double, KeySpline>("0:0:0.167", 0, null),
                       new Tuple<string, double, KeySpline>("0:0:0.167", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.167", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.167", 0, null)
                     };
      result["R3"] = new List<Tuple<string, double, KeySpline>>
                     {
                       new Tuple<string, double, KeySpline>("0:0:0.000", 0, null),
                       new Tuple<string, double, KeySpline>("0:0:0.333", 0, null),
                       new Tuple<string, double, KeySpline>("0:0:0.333", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.333", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.333", 0, null)
                     };
      result["R4"] = new List<Tuple<string, double, KeySpline>>
                     {
                       new Tuple<string, double, KeySpline>("0:0:0.0", 0, null),
                       new Tuple<string, double, KeySpline>("0:0:0.5", 0, null),
                       new Tuple<string, double, KeySpline>("0:0:0.5", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.5", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.5", 0, null)
                     };
      result["R5"] = new List<Tuple<string, double, KeySpline>>
                     {
                       new Tuple<string, double, KeySpline>("0:0:0.000", 0, null),
                       new Tuple<string, double, KeySpline>("0:0:0.667", 0, null),
                       new Tuple<string, double, KeySpline>("0:0:0.667", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.667", 1, null),
                       new Tuple<string, double, KeySpline>("0:0:3.667", 0, null)
                     };

      return result;
    }

    private static Dictionary<string, List<Tuple<string, double, KeySpline>>> GetParticlesBorderAnimatableData()
    {
      var result = new Dictionary<string, List<Tuple<string, double, KeySpline>>>(5);
      // Every entry starts at -50, rises linearly to 0, holds, then moves linearly to 100 by the
      // same end time as its matching R?T entry. The times to reach 0 step from 0.5 to 1.167
      // seconds in the same stagger.
      var start = new Tuple<string, double, KeySpline>("0:0:0.000", -50, null);

      result["R1BT"] = new List<Tuple<string, double, KeySpline>>
                       {
                         start,
                         new Tuple<string, double, KeySpline>("0:0:0.5", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:2.0", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:3.0", 100, null)
                       };
      result["R2BT"] = new List<Tuple<string, double, KeySpline>>
                       {
                         start,
                         new Tuple<string, double, KeySpline>("0:0:0.667", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:2.167", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:3.167", 100, null)
                       };
      result["R3BT"] = new List<Tuple<string, double, KeySpline>>
                       {
                         start,
                         new Tuple<string, double, KeySpline>("0:0:0.833", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:2.333", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:3.333", 100, null)
                       };
      result["R4BT"] = new List<Tuple<string, double, KeySpline>>
                       {
                         start,
                         new Tuple<string, double, KeySpline>("0:0:1.0", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:2.5", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:3.5", 100, null)
                       };
      result["R5BT"] = new List<Tuple<string, double, KeySpline>>
                       {
                         start,
                         new Tuple<string, double, KeySpline>("0:0:1.167", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:2.667", 0, null),
                         new Tuple<string, double, KeySpline>("0:0:3.667", 100, null)
                       };

      return result;
    }

    private static void OnVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Showing sets true and hiding sets false, both with SetCurrentValue, which leaves any
      // binding on IsIndeterminate in place. The true callback clears ShowError and ShowPaused;
      // the false callback moves to Determinate.
      if ((Visibility)e.NewValue == Visibility.Visible)
      {
        d.SetCurrentValue(IsIndeterminateProperty, true);
      }
      else
      {
        d.SetCurrentValue(IsIndeterminateProperty, false);
      }
    }

    /// <summary>
    /// These callbacks are registered only on ProgressBar's own properties, so the cast always
    /// finds a ProgressBar and the call reaches the instance handler of the same name.
    /// </summary>
    private static void OnIsIndeterminateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as ProgressBar).OnIsIndeterminateChanged((bool)e.NewValue);
    }

    private static void OnShowErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as ProgressBar).OnShowErrorChanged((bool)e.NewValue);
    }

    private static void OnShowPausedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as ProgressBar).OnShowPausedChanged((bool)e.NewValue);
    }
  }
}
