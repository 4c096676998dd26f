/*
 * Computes the positions and sizes that a progress bar template's animated dots need from the
 * bar's actual width, and exposes them as read-only dependency properties so that template
 * bindings are notified when they change. Only Invalidate writes them: it sorts the width into
 * three bands (up to 180, up to 280, and wider) that every calculation shares. Because the
 * constructor is internal, instances come from code in this assembly, which must call Invalidate
 * again whenever the width changes or the values go stale. Until the first call every property
 * reads 0.
 */
using System.Windows;

namespace Jalrelio.Windows.Controls.Metro.Primitives
{
	public sealed class ProgressBarTemplateSettings : DependencyObject
	{
		#region ContainerAnimationEndPosition Property

		/// <summary>
		/// Each property is registered read-only with a private key, so outside code can read or
		/// bind to it but only the private setters in this class can assign it.
		/// </summary>
		private static readonly DependencyPropertyKey ContainerAnimationEndPositionPropertyKey
						= DependencyProperty.RegisterReadOnly("ContainerAnimationEndPosition", typeof(double), typeof(ProgressBarTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty ContainerAnimationEndPositionProperty = ContainerAnimationEndPositionPropertyKey.DependencyProperty;

		public double ContainerAnimationEndPosition
		{
			get
			{
				return (double)GetValue(ContainerAnimationEndPositionProperty);
			}

			private set
			{
				SetValue(ContainerAnimationEndPositionPropertyKey, value);
			}
		}

		#endregion

		#region ContainerAnimationStartPosition Property

		private static readonly DependencyPropertyKey ContainerAnimationStartPositionPropertyKey
						= DependencyProperty.RegisterReadOnly("ContainerAnimationStartPosition", typeof(double), typeof(ProgressBarTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty ContainerAnimationStartPositionProperty = ContainerAnimationStartPositionPropertyKey.DependencyProperty;

		public double ContainerAnimationStartPosition
		{
			get
			{
				return (double)GetValue(ContainerAnimationStartPositionProperty);
			}

			private set
			{
				SetValue(ContainerAnimationStartPositionPropertyKey, value);
			}
		}
		#endregion

		#region ParticleAnimationEndPosition Property

		private static readonly DependencyPropertyKey ParticleAnimationEndPositionPropertyKey
						= DependencyProperty.RegisterReadOnly("ParticleAnimationEndPosition", typeof(double), typeof(ProgressBarTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty ParticleAnimationEndPositionProperty = ParticleAnimationEndPositionPropertyKey.DependencyProperty;

		public double ParticleAnimationEndPosition
		{
			get
			{
				return (double)GetValue(ParticleAnimationEndPositionProperty);
			}

			private set
			{
				SetValue(ParticleAnimationEndPositionPropertyKey, value);
			}
		}
		#endregion

		#region ParticleAnimationWellPosition Property

		private static readonly DependencyPropertyKey ParticleAnimationWellPositionPropertyKey
						= DependencyProperty.RegisterReadOnly("ParticleAnimationWellPosition", typeof(double), typeof(ProgressBarTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty ParticleAnimationWellPositionProperty = ParticleAnimationWellPositionPropertyKey.DependencyProperty;


		public double ParticleAnimationWellPosition
		{
			get
			{
				return (double)GetValue(ParticleAnimationWellPositionProperty);
			}

			private set
			{
				SetValue(ParticleAnimationWellPositionPropertyKey, value);
			}
		}
		#endregion

		#region ParticleDiameter Property

		private static readonly DependencyPropertyKey ParticleDiameterPropertyKey
						= DependencyProperty.RegisterReadOnly("ParticleDiameter", typeof(double), typeof(ProgressBarTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty ParticleDiameterProperty = ParticleDiameterPropertyKey.DependencyProperty;

		public double ParticleDiameter
		{
			get
			{
				return (double)GetValue(ParticleDiameterProperty);
			}

			private set
			{
				SetValue(ParticleDiameterPropertyKey, value);
			}
		}
		#endregion

		#region ParticleOffset Property

		private static readonly DependencyPropertyKey ParticleOffsetPropertyKey
						= DependencyProperty.RegisterReadOnly("ParticleOffset", typeof(double), typeof(ProgressBarTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty ParticleOffsetProperty = ParticleOffsetPropertyKey.DependencyProperty;

		public double ParticleOffset
		{
			get
			{
				return (double)GetValue(ParticleOffsetProperty);
			}

			private set
			{
				SetValue(ParticleOffsetPropertyKey, value);
			}
		}
		#endregion

		#region IndicatorLengthDelta Property

		private static readonly DependencyPropertyKey IndicatorLengthDeltaPropertyKey
						= DependencyProperty.RegisterReadOnly("IndicatorLengthDelta", typeof(double), typeof(ProgressBarTemplateSettings),
							new PropertyMetadata(0d));

		public static readonly DependencyProperty IndicatorLengthDeltaProperty = IndicatorLengthDeltaPropertyKey.DependencyProperty;

		public double IndicatorLengthDelta
		{
			get
			{
				return (double)GetValue(IndicatorLengthDeltaProperty);
			}

			private set
			{
				SetValue(IndicatorLengthDeltaPropertyKey, value);
			}
		}
		#endregion

		internal ProgressBarTemplateSettings()
		{

		}

		internal void Invalidate(double actualWidth)
		{
			// For a width of 200: start -50.5, end 0.4352 × 200 + 27.840 = 114.88, well 66.67,
			// particle end 133.33, diameter 5, offset 7.
			this.ContainerAnimationStartPosition = this.CalcContainerAnimationStartPosition(actualWidth);
			this.ContainerAnimationEndPosition = this.CalcContainerAnimationEndPosition(actualWidth);
			// The well and particle end positions scale linearly with the width and ignore the
			// bands, so a width of 300 gives 100 and 200.
			this.ParticleAnimationWellPosition = actualWidth * 1 / 3d;
			this.ParticleAnimationEndPosition = actualWidth * 2 / 3d;
			this.ParticleDiameter = this.CalcEllipseDiameter(actualWidth);
			this.ParticleOffset = this.CalcEllipseOffset(actualWidth);

		}

		private double CalcContainerAnimationStartPosition(double actualWidth)
		{
			// The boundaries are inclusive: a width of exactly 180 still gets -34, and exactly 280
			// gets -50.5.
			if (actualWidth <= 180)
			{
				return -34.0;
			}
			if (actualWidth <= 280)
			{
				return -50.5;
			}

			return -63.0;
		}

		private double CalcContainerAnimationEndPosition(double actualWidth)
		{
			// The end position grows by 0.4352 per unit of width plus a band offset: at a width of
			// 180 it is 78.336 - 25.731 = 52.605, and at 300 it is 130.56 + 58.862 = 189.422.
			double animationDistance = 0.4352 * actualWidth;

			if (actualWidth <= 180)
			{
				// A zero width still yields -25.731 here, while the start position for that width
				// is -34.
				return animationDistance - 25.731;
			}
			else if (actualWidth <= 280)
			{
				return animationDistance + 27.840;
			}
			return animationDistance + 58.862;
		}

		private double CalcEllipseDiameter(double actualWidth)
		{
			// The dot diameter steps through 4, 5 and 6 across the same bands as the positions.
			if (actualWidth <= 180)
			{
				return 4;
			}
			else if (actualWidth <= 280)
			{
				return 5;
			}
			return 6;
		}

		private double CalcEllipseOffset(double actualWidth)
		{
			// The offset steps through 4, 7 and 9 across the same bands.
			if (actualWidth <= 180)
			{
				return 4;
			}
			else if (actualWidth <= 280)
			{
				return 7;
			}
			return 9;
		}
	}
}
