/*
 * Attached properties that make an Image or ImageBrush show one chosen frame of a multi-frame
 * image. ImageSourceProperty names the dependency property that holds the image; when unset,
 * Image.SourceProperty or ImageBrush.ImageSourceProperty is chosen. A private ImageSource is bound
 * one-way to that property, so image changes reach OnImageSourceChanged. Selecting a frame gets
 * the image's decoder and writes the frame back into the named property. InvalidValueProperty
 * marks a rejected property so that no binding is made.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Jalrelio.Windows.Media
{
	public static class BitmapService
	{
		private const string EM_NOT_IMPLEMENTED = "附加属性“SelectedFrame”只能应用到具有类型为“{1}”的依赖属性的类型，{0}如“{2}”的派生类型或“{3}”类型。{0}使用“ImageSourceProperty”附加属性显式指定时，须在附加属性“SelectedFrame”之前设置。";
		private const string EM_INDEX_OUT_OF_RANGE = "当前位图中的帧数为 {0}，附加属性“SelectedFrame”的值必须小于该数值。";
		private const string EM_NOT_SUPPORTED = "指定的依赖属性的类型必须为“{0}”且为当前对象所拥有。";


		/// <summary>
		/// A marker stored in ImageSourceProperty after an unsuitable property was given; the
		/// binding and change callbacks treat it as a signal to stop.
		/// </summary>
		private static readonly DependencyProperty InvalidValueProperty = DependencyProperty.RegisterAttached(
			"InvalidValue",
			typeof(ImageSource),
			typeof(BitmapService),
			new PropertyMetadata(null));

		public static readonly DependencyProperty SelectedFrameProperty = DependencyProperty.RegisterAttached(
			"SelectedFrame",
			typeof(int),
			typeof(BitmapService),
			new PropertyMetadata(0, OnSelectedFrameChanged));

		public static readonly DependencyProperty ImageSourcePropertyProperty = DependencyProperty.RegisterAttached(
			nameof(ImageSourceProperty),
			typeof(DependencyProperty),
			typeof(BitmapService),
			new PropertyMetadata(null, OnImageSourcePropertyChanged));

		/// <summary>
		/// A private mirror of the image, filled through a one-way binding from the named property
		/// on the same object.
		/// </summary>
		private static readonly DependencyProperty ImageSourceProperty = DependencyProperty.RegisterAttached(
			nameof(ImageSource),
			typeof(object),
			typeof(BitmapService),
			new PropertyMetadata(null, OnImageSourceChanged));

		/// <summary>
		/// 获取该依附的位置所选的帧，默认为第 0 帧。
		/// </summary>
		/// <param name="obj">设置帧的元素。</param>
		/// <returns>SelectedFrame 属性的值。</returns>
		public static int GetSelectedFrame(DependencyObject obj)
		{
			return (int)obj.GetValue(SelectedFrameProperty);
		}

		/// <summary>
		/// 设置该依附的位置所选的帧，默认为第 0 帧。
		/// </summary>
		/// <param name="obj">设置帧的元素。</param>
		/// <param name="value">应用于 SelectedFrame 属性的新的值。</param>
		public static void SetSelectedFrame(DependencyObject obj, int value)
		{
			obj.SetValue(SelectedFrameProperty, value);
		}

		/// <summary>
		/// 获取可用于绑定到 ImageSource 的依赖属性的依赖属性。
		/// </summary>
		/// <param name="obj">需获取附加属性的元素。</param>
		/// <returns>ImageSourceProperty 附加属性的值。</returns>
		public static DependencyProperty GetImageSourceProperty(DependencyObject obj)
		{
			return (DependencyProperty)obj.GetValue(ImageSourcePropertyProperty);
		}

		/// <summary>
		/// 设置可用于绑定到 ImageSource 依赖项属性的依赖项属性。
		/// </summary>
		/// <param name="obj">需设置附加属性的元素。</param>
		/// <param name="value">应用于 ImageSourceProperty 属性的新的值。</param>
		public static void SetImageSourceProperty(DependencyObject obj, DependencyProperty value)
		{
			obj.SetValue(ImageSourcePropertyProperty, value);
		}

		private static object GetImageSource(DependencyObject obj)
		{
			return obj.GetValue(ImageSourceProperty);
		}

		private static void BindingToImageSource(DependencyObject d)
		{
			var imageSourceProperty = GetImageSourceProperty(d);

			if (imageSourceProperty == InvalidValueProperty)
			{
				return;
			}

			var binding = new Binding
			{
				Path = new PropertyPath(imageSourceProperty),
				Mode = BindingMode.OneWay,
				Source = d,
			};

			// Binding the object's own property into ImageSource means each new image raises
			// OnImageSourceChanged.
			BindingOperations.SetBinding(d, ImageSourceProperty, binding);
		}

		private static void SetImageSourcePropertyToKnown(DependencyObject d)
		{
			// SetCurrentValue raises OnImageSourcePropertyChanged, which creates the binding.
			d.SetCurrentValue(ImageSourcePropertyProperty, GetKnownImageSourceProperty(d));
		}

		private static DependencyProperty GetKnownImageSourceProperty(DependencyObject d)
		{
			if (d is Image) { return Image.SourceProperty; }
			if (d is ImageBrush) { return ImageBrush.ImageSourceProperty; }

			// Any other type needs ImageSourceProperty set explicitly, and set before
			// SelectedFrame.
			throw new NotImplementedException(string.Format(
				EM_NOT_IMPLEMENTED, Environment.NewLine, typeof(ImageSource), typeof(Image), typeof(ImageBrush)));
		}

		private static BitmapDecoder GetBitmapDecoder(object imageSource)
		{
			// A BitmapFrame already carries its decoder, while a BitmapImage is decoded again from
			// its stream or URI with its own options. Other image types give null, so no frame is
			// selected.
			if (imageSource is BitmapFrame) return (imageSource as BitmapFrame).Decoder;
			if (imageSource is BitmapImage) return CreateBitmapDecoder(imageSource as BitmapImage);

			return null;
		}

		private static BitmapDecoder CreateBitmapDecoder(BitmapImage bitmapImage)
		{
			if (bitmapImage.StreamSource != null)
			{
				return BitmapDecoder.Create(
					bitmapImage.StreamSource, bitmapImage.CreateOptions, bitmapImage.CacheOption);
			}

			if (bitmapImage.UriSource != null)
			{
				return BitmapDecoder.Create(
					bitmapImage.UriSource,
					bitmapImage.CreateOptions,
					bitmapImage.CacheOption,
					bitmapImage.UriCachePolicy);
			}

			// A BitmapImage with neither a stream nor a URI can't be decoded again.
			throw new InvalidOperationException();
		}

		private static void SelectBitmapFrame(DependencyObject d, BitmapDecoder bitmapDecoder)
		{
			if (bitmapDecoder == null)
			{
				return;
			}

			var bitmapFrames = bitmapDecoder.Frames;
			var selectedFrame = GetSelectedFrame(d);

			// Only the upper bound is checked: with 3 frames, 3 throws and 2 selects the last
			// frame.
			if (selectedFrame >= bitmapFrames.Count)
			{
				throw new IndexOutOfRangeException(string.Format(EM_INDEX_OUT_OF_RANGE, bitmapFrames.Count));
			}

			// The frame flows back into ImageSource through the binding. Because it keeps the same
			// decoder, OnImageSourceChanged does not reset SelectedFrame to 0.
			d.SetCurrentValue(GetImageSourceProperty(d), bitmapFrames[selectedFrame]);
		}

		private static void OnSelectedFrameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			//如果未指定 ImageSourceProperty 附加属性。
			//那么从当前依赖项对象中查找可用的 ImageSource 依赖项属性。
			if (BindingOperations.GetBinding(d, ImageSourceProperty) == null)
			{
				//如果当前依赖项对象的 ImageSourceProperty 属性的值为空
				//将 ImageSourceProperty 属性设置为 Image 类或 ImageBurth 类中可用的 ImageSource 依赖项属性。
				if (GetImageSourceProperty(d) == null)
				{
					// Returning is enough here, because the first image that arrives through the
					// new binding applies the selected frame.
					SetImageSourcePropertyToKnown(d);
					return;
				}
				//为 ImageSource 依赖项属性设置绑定表达式。
				else
				{
					BindingToImageSource(d);
					return;
				}
			}

			// Once the binding exists, the frame is taken from the current image's decoder.
			SelectBitmapFrame(d, GetBitmapDecoder(GetImageSource(d)));
		}

		private static void OnImageSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Clearing the property falls back to the known property for this type. The one
			// exception is an old value that was the marker, which stays null so that the calls
			// don't recurse.
			if (e.NewValue == null)
			{
				//避免出现循环递归的情况
				if (e.OldValue == InvalidValueProperty)
				{
					return;
				}

				SetImageSourcePropertyToKnown(d);
			}
			else
			{
				var newValue = e.NewValue as DependencyProperty;

				//如果绑定的依赖项属性不是可有目标对象拥有的属性或是无效的属性类型，那么就撤销重置操作。
				var requiredType = typeof(ImageSource);
				// The property must belong to a type the object derives from, and it must be typed
				// exactly as ImageSource; Image.SourceProperty on an Image passes.
				if (!newValue.OwnerType.IsAssignableFrom(d.GetType()) || newValue.PropertyType != requiredType)
				{
					d.SetCurrentValue(ImageSourcePropertyProperty, InvalidValueProperty);
					throw new NotSupportedException(string.Format(EM_NOT_SUPPORTED, requiredType.FullName));
				}
			}

			BindingToImageSource(d);
		}

		private static void OnImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			//刚开始设置 ImageSource
			if (e.OldValue == null && e.NewValue != null)
			{
				//设置当前激活帧，在未指定激活帧时默认为第 0 帧。
				if (GetSelectedFrame(d) != 0)
				{
					// A non-zero frame that was set before any image arrived is applied now; frame
					// 0 leaves the image as it is.
					SelectBitmapFrame(d, GetBitmapDecoder(e.NewValue));
				}
			}
			//置空 ImageSource
			else if (e.OldValue != null && e.NewValue == null)
			{
				//恢复到第 0 帧。
				d.SetCurrentValue(SelectedFrameProperty, 0);
			}
			//更换 ImageSource 中的 BitmapFrame 的时候
			else if (e.OldValue is BitmapFrame
				&& e.NewValue is BitmapFrame
				&& (e.OldValue as BitmapFrame).Decoder != (e.NewValue as BitmapFrame).Decoder)
			{
				//恢复到第 0 帧。
				d.SetCurrentValue(SelectedFrameProperty, 0);
			}
			//更换为另一个 BitmapImage 的时候
			else if (e.NewValue is BitmapImage)
			{
				//恢复到第 0 帧。
				d.SetCurrentValue(SelectedFrameProperty, 0);
			}
		}
	}
}
