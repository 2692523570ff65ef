// Stand-in for MahApps.Metro.Controls.HamburgerMenuItem, HamburgerMenuGlyphItem and
// HamburgerMenuImageItem (MahApps.Metro): the menu entries VELNOLOR builds in code, and the
// image item's Thumbnail that the shell's image template shows.
using System;
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public class HamburgerMenuItem : DependencyObject
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            nameof(Label), typeof(string), typeof(HamburgerMenuItem));

        public static readonly DependencyProperty TargetPageTypeProperty = DependencyProperty.Register(
            nameof(TargetPageType), typeof(Type), typeof(HamburgerMenuItem));

        public static readonly DependencyProperty TagProperty = DependencyProperty.Register(
            nameof(Tag), typeof(object), typeof(HamburgerMenuItem));

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            nameof(IsEnabled), typeof(bool), typeof(HamburgerMenuItem), new PropertyMetadata(true));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        /// <summary>What the menu navigates to when the item is invoked.</summary>
        public Type TargetPageType
        {
            get => (Type)GetValue(TargetPageTypeProperty);
            set => SetValue(TargetPageTypeProperty, value);
        }

        public object Tag
        {
            get => GetValue(TagProperty);
            set => SetValue(TagProperty, value);
        }

        /// <summary>The menu's entry for this item is enabled only while this is true.</summary>
        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public override string ToString() => Label;
    }

    public class HamburgerMenuGlyphItem : HamburgerMenuItem
    {
        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register(
            nameof(Glyph), typeof(string), typeof(HamburgerMenuGlyphItem));

        /// <summary>The item's icon: a glyph or an image path.</summary>
        public string Glyph
        {
            get => (string)GetValue(GlyphProperty);
            set => SetValue(GlyphProperty, value);
        }
    }

    public class HamburgerMenuImageItem : HamburgerMenuItem
    {
        public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register(
            nameof(Thumbnail), typeof(ImageSource), typeof(HamburgerMenuImageItem));

        /// <summary>The item's icon image.</summary>
        public ImageSource Thumbnail
        {
            get => (ImageSource)GetValue(ThumbnailProperty);
            set => SetValue(ThumbnailProperty, value);
        }
    }
}
