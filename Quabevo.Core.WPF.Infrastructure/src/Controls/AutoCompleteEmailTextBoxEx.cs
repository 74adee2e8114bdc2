/*
 * Offers email address suggestions while the user types the part before the '@'. Each text change
 * without an '@' builds one candidate per configured domain and shows the candidates in a popup
 * list. The ListBox and Popup come from the control template, so OnApplyTemplate must have run
 * before the key, mouse and text handlers can work. Up and Down move the list selection with
 * wrap-around. Enter or a left click copies the selected candidate into Text, shortening the typed
 * part to fit MaxLength. Writing the completed address raises TextChanged again, and because the
 * text now holds '@', that pass only closes the popup.
 */
using System.Windows;using System.Windows.Controls;using System.Windows.Controls.Primitives;using System.Windows.Input;using System.Collections.Generic;using System.Linq;using System.Collections.Generic;using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// 支持email地址自动补全控件，用户可自行定义email地址域名类型。
    /// </summary>
    [TemplatePart(Name = ElementListBox, Type = typeof(ListBox))]
    [TemplatePart(Name = ElementPopup, Type = typeof(Popup))]
    public class AutoCompleteEmailTextBoxEx : TextBoxEx
    {
        /// <summary>
        /// Names the template must give its ListBox and Popup. OnApplyTemplate looks the parts up
        /// by these strings, and the as-casts leave a field null when a part is missing or has
        /// another type.
        /// </summary>
        private const string ElementListBox = "PART_AutoCompeteListBox";
        private const string ElementPopup = "PART_AutoCompetePopup";
        private ListBox lbxEmailList;
        private Popup popupEmailAutoComplete;
        /// <summary>
        /// 是否按下回车
        /// </summary>
        private bool _isEnterPress = true;
        /// <summary>
        /// email地址域名列表
        /// </summary>
        private IList<string> _mailExpandNameList = new List<string>
                                                                {
                                                                    "@163.com",
                                                                    "@qq.com",
                                                                    "@126.com",
                                                                    "@hotmail.com",
                                                                    "@gmail.com",
                                                                    "@sohu.com",
                                                                    "@sina.com",
                                                                    "@aliyun.com",
                                                                    "@139.com",
                                                                    "@wo.com.cn",
                                                                    "@189.cn"
                                                                    
                                                                }as IList<string>;
        /// <summary>
        /// 自动补全email地址列表
        /// </summary>
        private IList<string> _mailNameList = new List<string>();
        /// <summary>
        /// Makes the control use the default style keyed to its own type instead of the TextBoxEx
        /// style.
        /// </summary>
        static AutoCompleteEmailTextBoxEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoCompleteEmailTextBoxEx),
              new FrameworkPropertyMetadata(typeof(AutoCompleteEmailTextBoxEx)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (Template != null)
            {
                // The click handler is removed from the previous ListBox before the new lookup, so
                // a re-applied template leaves no old list wired to this control.
                if (lbxEmailList != null)
                {
                    lbxEmailList.MouseLeftButtonUp -= LbxEmailListMouseLeftButtonUp;
                }
                lbxEmailList = GetTemplateChild(ElementListBox) as ListBox;
                popupEmailAutoComplete = GetTemplateChild(ElementPopup) as Popup;

                if (lbxEmailList != null)
                {
                    lbxEmailList.MouseLeftButtonUp += LbxEmailListMouseLeftButtonUp;
                }
                PreviewKeyDown += txtEmailAutoComplete_KeyDown;
                TextChanged += txtEmailAutoComplete_TextChanged;

            }
        }
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Marking the wheel event handled before base runs keeps it from bubbling to ancestors
            // such as an enclosing ScrollViewer, while the box's own base handling still runs.
            e.Handled = true;
            base.OnMouseWheel(e);
        }

        private void txtEmailAutoComplete_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Enter completes only while the popup is open; with the popup closed the key
                    // passes through untouched.
                    if (popupEmailAutoComplete != null && popupEmailAutoComplete.IsOpen)
                    {
                        InputSelectedItemToEmailName();
                    }
                    break;
                case Key.Up:
                    // Up wraps: with 11 items, index 0 or -1 (nothing selected) goes to 10, and
                    // any other index moves up by one.
                    if (lbxEmailList.SelectedIndex > 0)
                    {
                        lbxEmailList.SelectedIndex -= 1;
                    }
                    else
                    {
                        lbxEmailList.SelectedIndex = lbxEmailList.Items.Count - 1;
                    }
                    break;
                case Key.Down:
                    // Down wraps the other way: the last index goes to 0, and -1 also moves to 0.
                    if (lbxEmailList.SelectedIndex < lbxEmailList.Items.Count - 1)
                    {
                        lbxEmailList.SelectedIndex += 1;
                    }
                    else
                    {
                        lbxEmailList.SelectedIndex = 0;
                    }
                    break;
            }
        }

        private void LbxEmailListMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click that leaves nothing selected, index -1, does nothing.
            if (lbxEmailList.SelectedIndex >= 0)
            {
                InputSelectedItemToEmailName();
            }
        }

        private void InputSelectedItemToEmailName()
        {
            if (lbxEmailList.SelectedItem != null)
            {
                string selectedMail=lbxEmailList.SelectedItem.ToString();
                var mailName = selectedMail.Split('@');
                var lengthOfFirstHalf = mailName[0].Length;
                if (selectedMail.Length > this.MaxLength)
                {
                    int leftPartOfMail = selectedMail.Substring(lengthOfFirstHalf).Length;
                    if (MaxLength > leftPartOfMail)
                    {
                        var firstHalf = Text.Substring(0, MaxLength - leftPartOfMail);
                        this.Text = string.Format("{0}@{1}", firstHalf, mailName[1]);
                    }
                    else
                    {
                        this.Text = selectedMail;
                    }
                }
                else
                {
                    this.Text = selectedMail;
                }
                // Closing the popup, moving the caret past the last character and clearing the
                // selection leaves the next suggestion round without a stale pick.
                popupEmailAutoComplete.IsOpen = false;
                _isEnterPress = false;
                this.SelectionStart = Text.Length;
                lbxEmailList.SelectedIndex = -1;
            }
        }

        private void txtEmailAutoComplete_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (popupEmailAutoComplete == null)
            {
                return;
            }
            string mailAddress = Text;
            // Suggestions show only for non-empty text without '@'. Once the user types '@' or a
            // completed address is written, the popup closes and the list is left as it was.
            if (string.IsNullOrEmpty(mailAddress))
            {
                popupEmailAutoComplete.IsOpen = false;
                return;
            }
            else if (mailAddress.Contains("@"))
            {
                popupEmailAutoComplete.IsOpen = false;
                return;
            }

            if (popupEmailAutoComplete != null)
            {
                popupEmailAutoComplete.IsOpen = true;
            }

            // A copy of the current suggestions is kept so they can be restored if the rebuilt
            // list comes out empty.
            var originalEmail = _mailNameList.ToList();

            _mailNameList.Clear();
            string suffixOfEmail = string.Empty;
            if (mailAddress.Contains("@"))
            {
                suffixOfEmail = mailAddress.Substring(mailAddress.IndexOf("@"));
            }
            foreach (string mailExpandName in _mailExpandNameList)
            {
                if (mailExpandName.Contains(suffixOfEmail))
                {
                    _mailNameList.Add(suffixOfEmail != string.Empty
                                          ? string.Format("{0}", mailAddress.Substring(0, mailAddress.IndexOf("@")) + mailExpandName)
                                          : string.Format("{0}{1}", mailAddress, mailExpandName));
                }
            }

            // An empty result closes the popup, and the previous suggestions are put back.
            if (_mailNameList.Count == 0)
            {
                popupEmailAutoComplete.IsOpen = false;
            }

            if (!_mailNameList.Any())
            {
                _mailNameList = originalEmail;
            }
            // The same list instance is reused, so ItemsSource is set to null first to make the
            // ListBox drop and re-read its items; assigning the identical reference again would
            // not count as a change.
            lbxEmailList.ItemsSource = null;
            lbxEmailList.ItemsSource = _mailNameList;
            // Preselecting the first candidate lets Enter accept it without any arrow key.
            lbxEmailList.SelectedIndex = 0;
            _isEnterPress = true;
        }
    }
}
