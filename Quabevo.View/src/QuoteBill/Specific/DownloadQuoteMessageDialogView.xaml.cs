/*
 * A modal error dialog binds to itself as DataContext and can mail the error text. Show builds the
 * window, loads AppSetting to set RequestInterval, turns IsSend on, stores the message and then
 * blocks in ShowDialog. SendErrorReport mails a report and clears the log only while IsSend is
 * set, and closes the window either way. The same file holds binding converters for font weight,
 * null-safe text, and a quote bill's ordered label or image.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Special;
using System;
using System.ComponentModel;
using System.Globalization;
using Quabevo.Data.Entity;

namespace Quabevo.View.QuoteBill.Specific
{
    /// <summary>
    /// Interaction logic for DownloadQuoteMessageDialogView
    /// </summary>
    public partial class DownloadQuoteMessageDialogView : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// This property raises no change notification, so a binding only sees the value present
        /// when it first reads it; Show assigns it before ShowDialog.
        /// </summary>
        public string ErrorMsg { get; set; }
        private int _requestInterval;
        public int RequestInterval
        {
            get
            {
                return _requestInterval;
            }
            set
            {
                _requestInterval = value;
                OnPropertyChanged("RequestInterval");
            }
        }

        private bool _isSend;
        /// <summary>
        /// SendErrorReport checks this flag to decide whether to send anything, and Show starts it
        /// at true.
        /// </summary>
        public bool IsSend
        {
            get
            {
                return _isSend;
            }
            set
            {
                _isSend = value;
                OnPropertyChanged("IsSend");
            }
        }

        public DownloadQuoteMessageDialogView()
        {
            InitializeComponent();
            // The window is its own binding source, which is why RequestInterval and IsSend raise
            // PropertyChanged when set.
            DataContext = this;
        }

        public static void Show(string errorMsg)
        {
            var view = new DownloadQuoteMessageDialogView();

            // Settings are loaded anew on every Show call, and only RequestQuoteInterval is taken
            // from them.
            AppSetting appSetting = AppSetting.LoadData();
            view.IsSend = true;
            view.RequestInterval = appSetting.RequestQuoteInterval;
            view.ErrorMsg = errorMsg;
            // This call blocks until the window closes, for example through the Close call at the
            // end of SendErrorReport.
            view.ShowDialog();
        }

        public void SendErrorReport()
        {
            // When IsSend is false, no mail is sent and the log is kept, but the window still
            // closes below.
            if (IsSend)
            {
                string host = UrlHelper.MailHost;
                // The connection uses port 25 on the configured mail host, and the sender and the
                // only recipient are the same fixed mailbox.
                var mailHelper = new MailHelper(host, 25);
                mailHelper.SetAddressform("errorreport@mailbox.example", UrlHelper.MailPassword);
                var to = new[] { "errorreport@mailbox.example" };
                String clientVersion = RegistryHelper.RegistryInfo.Version;

                var subject = string.Format("ErrorReport_" + clientVersion);
                // The body puts the current time, computer name, client version and ErrorMsg on
                // separate CRLF lines, while the IP and feedback slots get fixed placeholder text.
                var body = string.Format("ErrorReport {0} \r\nComputerName:{1}  \r\nIP:{2} \r\nCustomFeedBackInfo:{3} \r\n\r\nClientVersion:{4} \r\nErrors:{5}", DateTime.Now, SysHelper.ComputerName, "null", "", clientVersion, ErrorMsg);

                mailHelper.SendMail(to, subject, body);

                // The log is cleared only after SendMail returns, so an exception from sending
                // leaves the log intact and also skips Close.
                LogHelper.Clear();
            }
            Close();
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
}

/// <summary>
/// Maps a bool to a font weight: null or true gives Normal and false gives Bold, while any other
/// non-null value throws on the cast.
/// </summary>
internal class FontWeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return FontWeights.Normal;
            else
            {
                bool bavlue = (bool)value;
                if (bavlue == true)
                    return FontWeights.Normal;
            else
                return FontWeights.Bold;
        }
        }

        /// <summary>
        /// Only forward conversion is supported, and converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
}

/// <summary>
/// Converts any value to its ToString text, for example 12 to "12", and null to an empty string.
/// </summary>
internal class NumToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
}

    /// <summary>
    /// Labels a QuoteBillInfo as ordered only when it has at least one subordinate info; a null
    /// info, a null list or zero items counts as not ordered. A value of another type throws on the
    /// direct cast.
    /// </summary>
    public class QuoteBillOrderSumToStringCoverter : IValueConverter
    {

        public object Convert(object value, System.Type targetType, object parameter,
              CultureInfo culture)
        {
           var  info = (QuoteBillInfo) value;
           if (info == null || info.SubordinateInfos == null || info.SubordinateInfos.Count <= 0)
           {
               // Any parameter other than exactly "image", including null, selects the text label,
               // while "image" selects a pack URI for the matching image.
               if (parameter == null || !((string) parameter).Equals("image"))
                   return "未订购";
               else
                   return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderNo.png";
            }
            else
           {
               if (parameter == null || !((string)parameter).Equals("image"))
                    return "已订购";
                else
                   return
                       "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderAlready.png";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
