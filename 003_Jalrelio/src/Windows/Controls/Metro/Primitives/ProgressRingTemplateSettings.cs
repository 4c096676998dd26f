/*
 * Sizes for a progress ring template, worked out from the ring's actual width and exposed as
 * read-only dependency properties for template bindings. The dots sit on a circle as wide as the
 * ring: EllipseDiameter is a tenth of the width for a small ring and an eighth for a large one,
 * and EllipseOffset places a dot centred at the top, so that rotating it about the ring's centre
 * moves it along the ring. Only Invalidate writes them; until the first call they read 0.
 */
using System.Windows;

namespace Jalrelio.Windows.Controls.Metro.Primitives
{
	public sealed class ProgressRingTemplateSettings : DependencyObject
	{
		private static readonly DependencyPropertyKey EllipseDiameterPropertyKey
						= DependencyProperty.RegisterReadOnly("EllipseDiameter", typeof(double), typeof(ProgressRingTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty EllipseDiameterProperty = EllipseDiameterPropertyKey.DependencyProperty;

		public double EllipseDiameter
		{
			get { return (double)GetValue(EllipseDiameterProperty); }
			private set { SetValue(EllipseDiameterPropertyKey, value); }
		}

		private static readonly DependencyPropertyKey EllipseOffsetPropertyKey
						= DependencyProperty.RegisterReadOnly("EllipseOffset", typeof(Thickness), typeof(ProgressRingTemplateSettings),
							new PropertyMetadata(new Thickness()));

		public static readonly DependencyProperty EllipseOffsetProperty = EllipseOffsetPropertyKey.DependencyProperty;

		public Thickness EllipseOffset
		{
			get { return (Thickness)GetValue(EllipseOffsetProperty); }
			private set { SetValue(EllipseOffsetPropertyKey, value); }
		}

		private static readonly DependencyPropertyKey MaxSideLengthPropertyKey
						= DependencyProperty.RegisterReadOnly("MaxSideLength", typeof(double), typeof(ProgressRingTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty MaxSideLengthProperty = MaxSideLengthPropertyKey.DependencyProperty;

		public double MaxSideLength
		{
			get { return (double)GetValue(MaxSideLengthProperty); }
			private set { SetValue(MaxSideLengthPropertyKey, value); }
		}

		internal ProgressRingTemplateSettings()
		{
		}

		internal void Invalidate(double actualWidth, bool isLarge)
		{
			this.MaxSideLength = actualWidth;
			this.EllipseDiameter = actualWidth / (isLarge ? 8d : 10d);
			this.EllipseOffset = new Thickness((actualWidth - this.EllipseDiameter) / 2, 0, 0, 0);
		}
	}
}
