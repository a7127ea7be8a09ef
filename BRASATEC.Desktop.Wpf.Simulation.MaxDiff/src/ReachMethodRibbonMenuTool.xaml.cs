/*
 * Wraps a ribbon menu tool whose gallery offers four reach methods, tagged 0 to 3, and exposes the
 * choice as the ReachMethod integer, two-way bound by default. Icon and ToolTipText are forwarded
 * to the inner tool and its screen tip. A change arriving through the property reselects the
 * matching gallery item, while a user pick in the gallery writes back to the property and its
 * binding source; a flag keeps the first path from triggering the second.
 */
using Infragistics.Windows.Ribbon.Events;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
	/// <summary>
	/// Interaction logic for ReachMethodRibbonMenuTool.xaml
	/// </summary>
	[ExcludeFromCodeCoverage]
	public partial class ReachMethodRibbonMenuTool : UserControl
	{
		/// <summary>
		/// True while ReachMethodChanged updates the gallery selection, so the item-selected
		/// handler does not write the value back.
		/// </summary>
		private bool _isSetFromViewModel;

		public ReachMethodRibbonMenuTool()
		{
			this.InitializeComponent();

			_galleryTool.Items.Add(new Infragistics.Windows.Ribbon.GalleryItem() { Key = "Weighted", Text = "Weighted by Probability", Tag = 0 });
			_galleryTool.Items.Add(new Infragistics.Windows.Ribbon.GalleryItem() { Key = "FirstChoice", Text = "First Choice", Tag = 1 });
			_galleryTool.Items.Add(new Infragistics.Windows.Ribbon.GalleryItem() { Key = "Threshold", Text = "Threshold", Tag = 2 });
			_galleryTool.Items.Add(new Infragistics.Windows.Ribbon.GalleryItem() { Key = "Post", Text = "Post-Threshold", Tag = 3 });
			_screenTip.Content = "Choose how reach is computed.";

			// Preselects the first item to match ReachMethod's default of 0.
			_galleryTool.Items[0].IsSelected = true;
		}

		public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon"
			, typeof(ImageSource)
			, typeof(ReachMethodRibbonMenuTool)
			, new FrameworkPropertyMetadata() { DefaultValue = null, PropertyChangedCallback = new PropertyChangedCallback(IconChanged) });

		public ImageSource Icon
		{
			get => (ImageSource)GetValue(IconProperty);
			set => SetValue(IconProperty, value);
		}

		private static void IconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ReachMethodRibbonMenuTool c)
			{
				c._menuTool.SmallImage = (ImageSource)e.NewValue;
				c._menuTool.LargeImage = (ImageSource)e.NewValue;
			}
		}

		public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register("ToolTipText"
			, typeof(string)
			, typeof(ReachMethodRibbonMenuTool)
			, new FrameworkPropertyMetadata() { PropertyChangedCallback = new PropertyChangedCallback(ToolTipTextChanged) });

		public string ToolTipText
		{
			get => (string)GetValue(ToolTipTextProperty);
			set => SetValue(ToolTipTextProperty, value);
		}

		private static void ToolTipTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ReachMethodRibbonMenuTool c)
			{
				c._screenTip.Content = (string)e.NewValue;
			}
		}

		public static readonly DependencyProperty ReachMethodProperty = DependencyProperty.Register("ReachMethod"
			, typeof(int)
			, typeof(ReachMethodRibbonMenuTool)
			, new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, DefaultValue = 0, PropertyChangedCallback = new PropertyChangedCallback(ReachMethodChanged) });

		public int ReachMethod
		{
			get => (int)GetValue(ReachMethodProperty);
			set => SetValue(ReachMethodProperty, value);
		}

		private static void ReachMethodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ReachMethodRibbonMenuTool c)
			{
				// The finally block resets the guard even if the cast or a selection change
				// throws, so later user picks still reach the property.
				try
				{
					c._isSetFromViewModel = true;
					int v = (int)e.NewValue;
					// Out-of-range values are clamped for display only: 7 selects tag 3 and -2
					// selects tag 0, while the property keeps the unclamped value.
					v = Math.Max(0, Math.Min(3, v));
					foreach (var item in c._galleryTool.Items)
					{
						item.IsSelected = v == (int)item.Tag;
					}
				}
				finally
				{
					c._isSetFromViewModel = false;
				}
			}
		}

		private void GalleryTool_ItemSelected(object sender, GalleryItemEventArgs e)
		{
			if (!_isSetFromViewModel)
			{
				this.ReachMethod = (int)_galleryTool.SelectedItem.Tag;
				// Pushes the new value to the bound source explicitly; with no binding the
				// expression is null and only the local value changes.
				BindingOperations.GetBindingExpression(this, ReachMethodProperty)?.UpdateSource();
			}
		}
	}
}
