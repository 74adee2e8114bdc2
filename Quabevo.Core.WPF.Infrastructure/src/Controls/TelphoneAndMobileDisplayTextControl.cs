/*
 * Builds one line of display text from a landline number and a mobile number, and rebuilds it
 * whenever any input changes. The inputs are the landline parts inherited from the base control
 * (NationalNo, CountryNo, TelephoneNo), MobileNo and SplitSign. Every one of them is routed to the
 * same change callback, which calls SetFormatTelAndPhone. That method picks one of four layouts
 * depending on which side is empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls {
    public class TelphoneAndMobileDisplayTextControl : TelphoneDisplayTextControl {
        //移动电话
        public static readonly DependencyProperty MobileNoProperty = DependencyProperty.Register(
            "MobileNo", typeof(string), typeof(TelphoneAndMobileDisplayTextControl), new UIPropertyMetadata(string.Empty, OnPropertyChanged));
        //分隔符
        public static readonly DependencyProperty SplitSignProperty = DependencyProperty.Register(
            "SplitSign", typeof(string), typeof(TelphoneAndMobileDisplayTextControl), new UIPropertyMetadata("或", OnPropertyChanged));

        static TelphoneAndMobileDisplayTextControl() {
            //覆盖基类的属性强制执行
            NationalNoProperty.OverrideMetadata(typeof(TelphoneAndMobileDisplayTextControl), new UIPropertyMetadata(string.Empty, OnPropertyChanged));
            CountryNoProperty.OverrideMetadata(typeof(TelphoneAndMobileDisplayTextControl), new UIPropertyMetadata(string.Empty, OnPropertyChanged));
            TelephoneNoProperty.OverrideMetadata(typeof(TelphoneAndMobileDisplayTextControl), new UIPropertyMetadata(string.Empty, OnPropertyChanged));
        }

        //移动电话
        public string MobileNo {
            get { return (string)GetValue(MobileNoProperty); }
            set { SetValue(MobileNoProperty, value); }
        }

        /// <summary>
        /// One callback serves every property, so any single change recomputes the whole text from
        /// the current values rather than patching it.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var telAndPhone = d as TelphoneAndMobileDisplayTextControl;
            telAndPhone.SetFormatTelAndPhone();
        }

        //分隔符
        public string SplitSign {
            get { return (string)GetValue(SplitSignProperty); }
            set { SetValue(SplitSignProperty, value); }
        }


        private void SetFormatTelAndPhone() {
            // The landline side counts as empty only when all three parts are null or empty. A
            // country code alone is enough to take the formatted-landline path.
            var telNull = (string.IsNullOrEmpty(NationalNo) && string.IsNullOrEmpty(CountryNo) && string.IsNullOrEmpty(TelephoneNo));
            var phoneNull = string.IsNullOrEmpty(MobileNo);

            #region 两个都为空

            // With nothing to show, Text becomes "--" when IsDisplaySignText is set and an empty
            // string otherwise.
            if (telNull && phoneNull) {
                if (IsDisplaySignText) {
                    this.Text = "--";
                }
                else {
                    this.Text = string.Empty;
                }
                return;
            }

            #endregion

            #region 固定号码为空

            if (telNull && !phoneNull) {
                this.Text = MobileNo;
                return;
            }

            #endregion

            #region 移动电话为空

            if (phoneNull && !telNull) {
                this.Text = GetFormatTelephone();
                return;
            }

            #endregion

            #region 都不为空

            // Both sides present: the separator is padded with one space on each side. Example:
            // formatted landline L, mobile M and separator S give "L S M".
            var text = string.Empty;

            text += GetFormatTelephone();

            text = text + " " + SplitSign + " ";

            text += MobileNo;

            this.Text = text;

            #endregion
        }
    }
}
