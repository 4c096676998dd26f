/*
 * Attached properties that clip a Border's content to the Border's own rounded outline. Setting
 * ClipToCornerRadius binds the attached ClipToBounds one-way to the element's
 * UIElement.ClipToBounds. When that value turns true while ClipToCornerRadius is on, the Border is
 * subscribed to SizeChanged, and each resize copies Border's internal background geometry into
 * Clip. Both ClipToCornerRadius and the ordinary ClipToBounds must therefore be true.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Jalrelio.Reflection;

namespace Jalrelio.Windows.Controls {
    /// <summary>
    /// 为<see cref="Border"/>提供用于启用或禁用内容裁剪区域使用边界矩形，或跟随选择器（一般由<see cref="ControlTemplate"/>定义）指定的<see cref="Border.CornerRadius"/>动态缩放并绘制<see cref="UIElement.ClipProperty"/>。
    /// </summary>
    public static class BorderService {
        public static readonly DependencyProperty ClipToBoundsProperty;
        public static readonly DependencyProperty ClipToCornerRadiusProperty;
        /// <summary>
        /// Getter for Border's non-public BackgroundGeometryCache, built once by reflection in the
        /// static constructor.
        /// </summary>
        private static readonly Func<Border, System.Windows.Media.StreamGeometry> GetBorderGeometryCache;

        public static bool GetClipToBounds(DependencyObject obj) { return (bool)obj.GetValue(ClipToBoundsProperty); }

        public static void SetClipToBounds(DependencyObject obj, bool value) { obj.SetValue(ClipToBoundsProperty, value); }

        public static bool GetClipToCornerRadius(DependencyObject obj) { return (bool)obj.GetValue(ClipToCornerRadiusProperty); }

        public static void SetClipToCornerRadius(DependencyObject obj, bool value) { obj.SetValue(ClipToCornerRadiusProperty, value); }

        static BorderService() {
            ClipToBoundsProperty = DependencyProperty.RegisterAttached("ClipToBounds", typeof(bool), typeof(BorderService), new PropertyMetadata(false, OnClipToBoundsChanged));
            ClipToCornerRadiusProperty = DependencyProperty.RegisterAttached("ClipToCornerRadius", typeof(bool), typeof(BorderService), new PropertyMetadata(false, OnClipToCornerRadiusChanged));

            // 获取内部 Border::_backgroundGeometryCache 属性，原型 set Border::BackgroundGeometryCache { set {...;[this]._backgroundGeometryCache = value;}}
            GetBorderGeometryCache = typeof(Border).GetProperty("BackgroundGeometryCache", BindingFlags.NonPublic | BindingFlags.Instance).BuildGetValueDelegate<Border, System.Windows.Media.StreamGeometry>();
        }

        /// <summary>
        /// The target must be a Border, because the result of the cast is used directly.
        /// </summary>
        private static void ClipToBounds(DependencyObject d) { (d as Border).SizeChanged -= border_SizeChanged; (d as Border).SizeChanged += border_SizeChanged; }

        private static void border_SizeChanged(object sender, SizeChangedEventArgs e) {
            var border = sender as Border;
            GetBorderGeometryCache(border);
            // SetCurrentValue changes the clip without removing a binding or local value on Clip;
            // a null cache leaves Clip null, which means no clipping.
            border.SetCurrentValue(Border.ClipProperty, GetBorderGeometryCache(border));
        } // private static void border_SizeChanged(object sender, SizeChangedEventArgs e) {...}

        private static void OnClipToBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Both flags are needed; setting the attached ClipToBounds while ClipToCornerRadius is
            // off does nothing.
            if((bool)e.NewValue && GetClipToCornerRadius(d)) ClipToBounds(d);
            else if((bool)e.OldValue && d is Border border) {
                border.SizeChanged -= border_SizeChanged;
                border.InvalidateProperty(Border.ClipProperty);
            }
        } // private static void OnClipToBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {...}

        private static void OnClipToCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // This callback runs after the new value is stored, so when the binding pushes true,
            // OnClipToBoundsChanged already sees ClipToCornerRadius turned on.
            if((bool)e.NewValue)
                BindingOperations.SetBinding(d, ClipToBoundsProperty, new Binding { Path = new PropertyPath(UIElement.ClipToBoundsProperty), Mode = BindingMode.OneWay, Source = d });
            else BindingOperations.ClearBinding(d, ClipToBoundsProperty);
        } // private static void OnClipToCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {...}
    } // public static class BorderService {...}
} // namespace Jalrelio.Windows.Controls
