/*
 * Extends RadioButton with IsCheckedReal, a nullable property that binds two-way by default and
 * stays in step with IsChecked both ways. The Checked and Unchecked handlers copy the button's
 * state into it, and its change callback copies a non-null bound value into IsChecked, with
 * isChanging stopping that write from echoing back. IsReadOnly, when set to true, subscribes a
 * left-button handler that marks presses handled according to the current IsReadOnly value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
	public class RadioButtonEx : RadioButton
	{
		public static readonly DependencyProperty IsDisplayTextModeProperty = DependencyProperty.Register(
			"IsDisplayTextMode",
			typeof(bool),
			typeof(RadioButtonEx),
			new UIPropertyMetadata(false));

		public bool IsDisplayTextMode
		{
			get { return (bool)GetValue(IsDisplayTextModeProperty); }
			set { SetValue(IsDisplayTextModeProperty, value); }
		}

		public RadioButtonEx()
		{
			Checked += RadioButtonExtended_Checked;
			Unchecked += RadioButtonExtended_Unchecked;
		}

		private void RadioButtonExtended_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!isChanging)
			{
				IsCheckedReal = false;
			}
		}

		private void RadioButtonExtended_Checked(object sender, RoutedEventArgs e)
		{
			if (!isChanging)
			{
				IsCheckedReal = true;
			}
		}

		/// <summary>
		/// Per-instance flag that is true only while IsCheckedRealChanged is assigning IsChecked.
		/// </summary>
		private bool isChanging = false;

		public static readonly DependencyProperty IsCheckedRealProperty = DependencyProperty.Register(
			"IsCheckedReal",
			typeof(bool?),
			typeof(RadioButtonEx),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, IsCheckedRealChanged));

		public bool? IsCheckedReal
		{
			get
			{
				return (bool?)GetValue(IsCheckedRealProperty);
			}
			set
			{
				SetValue(IsCheckedRealProperty, value);
			}
		}

		public static void IsCheckedRealChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Null, the default, is never pushed into IsChecked, so a null bound value leaves the
			// button's current state as it is.
			if (e.NewValue == null)
			{
				return;
			}

			RadioButtonEx r = d as RadioButtonEx;
			
			if (r == null)
			{
				return;
			}
			// Set before assigning IsChecked, so this button's Checked and Unchecked handlers do not
			// write the same value back.
			r.isChanging = true;
			r.IsChecked = (bool)e.NewValue;

			r.isChanging = false;
		}
		#region ReadOnly
		public bool IsReadOnly
		{
			get
			{
				return (bool)GetValue(IsReadOnlyProperty);
			}
			set
			{
				SetValue(IsReadOnlyProperty, value);
			}
		}

		private static void IsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A boolean true prints as "True", so the lower-cased comparison matches it; setting
			// false subscribes nothing and removes no earlier subscription.
			if (e.NewValue.ToString().ToLower() == "true")
			{
				d.SaftyInvoke<RadioButtonEx>(r =>
				{
					r.PreviewMouseLeftButtonDown += RadioButtonEx_PreviewMouseLeftButtonDown;
				});

			}
		}

		private static void RadioButtonEx_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// IsReadOnly is read again on every press, so clicks go through after it is set back
			// to false.
			e.Handled = sender.SaftyGetProperty<bool, RadioButtonEx>(r => r.IsReadOnly);
		}

		public static readonly DependencyProperty IsReadOnlyProperty =
			DependencyProperty.Register("IsReadOnly",
												   typeof(bool),
												   typeof(RadioButtonEx),
												   new UIPropertyMetadata(false, IsReadOnlyPropertyChanged));
		#endregion//ReadOnly

	}
}
