/*
 * A TextBlock whose Text is built from three phone number parts, NationalNo, CountryNo and
 * TelephoneNo. A change to any of those three, or to IsDisplaySignText, recomputes Text. When all
 * three parts are empty, Text shows "--" or nothing, depending on IsDisplaySignText. Otherwise
 * each non-empty part in that order is followed by a hyphen, except TelephoneNo. Because callbacks
 * do not run for default values, the constructor sets the starting Text itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
	/// <summary>
	/// 电话号码显示的TextBlock
	/// </summary>
	public class TelphoneDisplayTextControl : TextBlock
	{
		#region  Dependency Properties

		public static readonly DependencyProperty IsDisplaySperatorSignProperty =
			DependencyProperty.Register("IsDisplaySperatorSign", typeof(bool), typeof(TelphoneDisplayTextControl),
			new UIPropertyMetadata(true));

		public bool IsDisplaySperatorSign
		{
			get { return (bool)GetValue(IsDisplaySperatorSignProperty); }
			set { SetValue(IsDisplaySperatorSignProperty, value); }
		}

		public static readonly DependencyProperty NothingTextProperty =
			DependencyProperty.Register("NothingText", typeof(string), typeof(TelphoneDisplayTextControl),
			new UIPropertyMetadata("--"));

		public string NothingText
		{
			get { return (string)GetValue(NothingTextProperty); }
			set { SetValue(NothingTextProperty, value); }
		}

		/// <summary>
		/// 是否显示 -
		/// </summary>
		public static readonly DependencyProperty IsDisplaySignTextProperty =
			DependencyProperty.Register("IsDisplaySignText", typeof(bool), typeof(TelphoneDisplayTextControl),
			new UIPropertyMetadata(true, OnPropertyChanged));

		/// <summary>
		/// When no number part is set, chooses between the "--" placeholder and empty text.
		/// </summary>
		public bool IsDisplaySignText
		{
			get { return (bool)GetValue(IsDisplaySignTextProperty); }
			set { SetValue(IsDisplaySignTextProperty, value); }
		}

		public static readonly DependencyProperty NationalNoProperty =
			DependencyProperty.Register("NationalNo", typeof(string), typeof(TelphoneDisplayTextControl),
			new UIPropertyMetadata(String.Empty, OnPropertyChanged));

		public string NationalNo
		{
			get { return (string)GetValue(NationalNoProperty); }
			set { SetValue(NationalNoProperty, value); }
		}

		public static readonly DependencyProperty CountryNoProperty =
		   DependencyProperty.Register("CountryNo", typeof(string), typeof(TelphoneDisplayTextControl),
		   new UIPropertyMetadata(String.Empty, OnPropertyChanged));

		public string CountryNo
		{
			get { return (string)GetValue(CountryNoProperty); }
			set { SetValue(CountryNoProperty, value); }
		}

		public static readonly DependencyProperty TelephoneNoProperty =
		   DependencyProperty.Register("TelephoneNo", typeof(string), typeof(TelphoneDisplayTextControl),
		   new PropertyMetadata(String.Empty, OnPropertyChanged));

		public string TelephoneNo
		{
			get { return (string)GetValue(TelephoneNoProperty); }
			set { SetValue(TelephoneNoProperty, value); }
		}

		/// <summary>
		/// One change callback is shared by the three number parts and IsDisplaySignText, so Text
		/// stays in step with any of them.
		/// </summary>
		private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as TelphoneDisplayTextControl).SetFormatTel();
		}
		#endregion

		/// <summary>
		/// At construction IsDisplaySignText still holds its default of true, so the starting Text
		/// is "--"; without this assignment Text would stay empty until one of the tracked
		/// properties changed.
		/// </summary>
		public TelphoneDisplayTextControl()
		{
			if (IsDisplaySignText)
			{
				this.Text = "--";
			}
			else
			{
				this.Text = string.Empty;
			}
		}

		static TelphoneDisplayTextControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TelphoneDisplayTextControl), new FrameworkPropertyMetadata(typeof(TelphoneDisplayTextControl)));
		}

		/// <summary>
		/// 合并电话号码
		/// </summary>
		private void SetFormatTel()
		{
			// Null and empty count the same; only when all three parts are empty is the
			// placeholder rule used.
			if
			    ( string.IsNullOrEmpty(NationalNo)&&
                   string.IsNullOrEmpty(CountryNo)&&
                   string.IsNullOrEmpty(TelephoneNo))
			{
				if(IsDisplaySignText)
				{
					Text = "--";
				}
				else
				{
					Text = string.Empty;
				}
			}
			else
			{
				Text = GetFormatTelephone();
			}
		}

		/// <summary>
		///   处理获取的电话号码显示格式
		/// </summary>
		protected string GetFormatTelephone()
		{
			// Example: NationalNo "86", CountryNo empty and TelephoneNo "12345678" give
			// "86-12345678"; "86", "10" and "12345678" give "86-10-12345678". An empty TelephoneNo
			// after a non-empty CountryNo "10" leaves a trailing hyphen, "10-".
			string tempStr = string.Empty;

			tempStr = tempStr + NationalNo;
			if (!string.IsNullOrEmpty(NationalNo))
			{
				tempStr = tempStr + "-";
			}
			tempStr = tempStr + CountryNo;
			if (!string.IsNullOrEmpty(CountryNo))
			{
				tempStr = tempStr + "-";
			}
			tempStr = tempStr + TelephoneNo;

			return tempStr;
		}
	}
}
