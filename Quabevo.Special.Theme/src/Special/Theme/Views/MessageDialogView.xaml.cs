/*
 * Shows a modal WPF message box whose window is its own binding source, raising change notices for
 * each displayed field. The public static show methods all end in ShowDialog or ShowDialogEx.
 * Those build a window inside UIThread.Invoke, choose an owner, apply a shell blur found by
 * reflection, show the window modally and map its DialogResult to an enum. Static fields carry
 * state across calls and handlers: a one-open-dialog flag, a close callback, the last window built
 * and how it was closed. A callback must be stored before showing, because Closed runs it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.ComponentModel;
using System.Collections.Generic;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.Threads;
using System.Reflection;
using System.Windows.Controls;

namespace Quabevo.Special.Theme.Views
{
    /// <summary>
    /// MessageDialogView.xaml
    /// Mvvm模式消息框
    /// </summary>
    public partial class MessageDialogView : Window, INotifyPropertyChanged
    {
        #region 依赖属性
        
        /// <summary>
        /// Backing fields for the bindable properties below. Each setter stores the value and
        /// raises PropertyChanged with the property's own name, so bindings on it re-read the new
        /// value at once.
        /// </summary>
        private string _displayName;
        private Visibility _confirmCancelVisibility;
        private Visibility _confirmVisibility;
        private string _message;
        private string _messageLinkUri;
        private string _messageLink;
        private string _messageDialogImageSource;
        private string _confirmContent;
        private string _cancelContent;
        /// <summary>
        /// Holds the checkbox state that ShowMemoryDialog reads from the window after it has
        /// closed.
        /// </summary>
        private bool _notwarnagain;
        private string _memorymessage;
        /// <summary>
        /// Drives both CanMemory and the computed NoWarnVisibility.
        /// </summary>
        private bool _canmemory;
        /// <summary>
        /// Set through the object initializer in the show methods and read by Msg_Closing to decide
        /// what a close without a button press means.
        /// </summary>
        private CloseWindowCommand _closeWindowCommand;

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// 对话框的消息内容
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// 确认按钮的文字
        /// </summary>
        public string ConfirmContent
        {
            get { return _confirmContent; }
            set
            {
                _confirmContent = value;
                OnPropertyChanged("ConfirmContent");
            }
        }

        /// <summary>
        /// 取消按钮的文字
        /// </summary>
        public string CancelContent
        {
            get { return _cancelContent; }
            set
            {
                _cancelContent = value;
                OnPropertyChanged("CancelContent");
            }
        }

        /// <summary>
        /// 对话框底部是否同时显示<确定><取消>按钮
        /// </summary>
        public Visibility OKCancelVisibility
        {
            get { return _confirmCancelVisibility; }
            set
            {
                _confirmCancelVisibility = value;
                OnPropertyChanged("OKCancelVisibility");
            }
        }

        /// <summary>
        /// 对话框底部是否显示<确定>按钮
        /// </summary>
        public Visibility OKVisibility
        {
            get { return _confirmVisibility; }
            set
            {
                _confirmVisibility = value;
                OnPropertyChanged("OKVisibility");
            }
        }

        /// <summary>
        /// 复选“不再提示”是否可见
        /// </summary>
        public Visibility NoWarnVisibility
        {
            get
            {
                // Computed from _canmemory on every read: true gives Visible and false gives
                // Collapsed, so a hidden checkbox takes no layout space.
                if (this._canmemory)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 是否显示“不再提示”
        /// </summary>
        public bool CanMemory
        {
            get { return this._canmemory; }
            set
            {
                this._canmemory = value;

                OnPropertyChanged("CanMemory");
                // NoWarnVisibility has no setter of its own, so this second notice is what makes
                // bindings on it pick up the change.
                OnPropertyChanged("NoWarnVisibility");
            }
        }

        /// <summary>
        /// 超链接指向的页面
        /// </summary>
        public string MessageLinkUri
        {
            get { return _messageLinkUri; }
            set
            {
                // Read by MessageLinkClick when the link is clicked.
                _messageLinkUri = value;
                OnPropertyChanged("MessageLinkUri");
            }
        }

        /// <summary>
        /// 超链接文字
        /// </summary> 
        public string MessageLink
        {
            get { return _messageLink; }
            set
            {
                _messageLink = value;
                OnPropertyChanged("MessageLink");
            }
        }

        /// <summary>
        /// 告警图标
        /// </summary>
        public string MessageDialogImageSource
        {
            get { return _messageDialogImageSource; }
            set
            {
                // Filled from MessageDialogImgDic by the show methods, so it is null for
                // MessageDialogImage.None.
                _messageDialogImageSource = value;
                OnPropertyChanged("MessageDialogImageSource");
            }
        }

        /// <summary>
        /// “不再提示”复选框是否被选中
        /// </summary>
        public bool NotWarnAgain
        {
            get { return _notwarnagain; }
            set
            {
                _notwarnagain = value;
                OnPropertyChanged("NotWarnAgain");
            }
        }

        /// <summary>
        /// 记忆用户选择
        /// </summary>
        public string MemoryMessage
        {
            get { return _memorymessage; }
            set
            {
                _memorymessage = value;
                OnPropertyChanged("MemoryMessage");
            }
        }

        #endregion

        #region PublicFunction

        /// <summary>
        /// MessagDialog不同告警类型对应的图标路径
        /// </summary>
        private static readonly IDictionary<MessageDialogImage, string> MessageDialogImgDic;

        /// <summary>
        /// Runs once, before the type is first used. Seven icon kinds map to three images, and None
        /// maps to null. Every member of MessageDialogImage has a key, so the indexer in the show
        /// methods finds a value for each defined member. A number cast to the enum outside those
        /// members would make the indexer throw KeyNotFoundException.
        /// </summary>
        static MessageDialogView()
        {
            MessageDialogImgDic = new Dictionary<MessageDialogImage, string>();
            // Chained assignment: the pack URI is stored under Success, and the same value is then
            // stored under Information, so both keys share one image.
            MessageDialogImgDic[MessageDialogImage.Information] =
            MessageDialogImgDic[MessageDialogImage.Success] = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/MessageIcon/success_48.png";
            // Question and Warning share one image in the same way.
            MessageDialogImgDic[MessageDialogImage.Question] =
            MessageDialogImgDic[MessageDialogImage.Warning] = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/MessageIcon/wrong_48.png";
            // Forbid and Error share one image.
            MessageDialogImgDic[MessageDialogImage.Forbid] =
            MessageDialogImgDic[MessageDialogImage.Error] = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/MessageIcon/error_48.png";
            MessageDialogImgDic[MessageDialogImage.None] = null;
        }

        #region 回调函数

        /// <summary>
        /// 对话框关闭后的响应
        /// </summary>
        private static Action _confirm;

        /// <summary>
        /// The window most recently built by a show method. It is replaced on every show call and
        /// kept after the window closes, so ShowMemoryDialog can still read its NotWarnAgain.
        /// </summary>
        private static MessageDialogView _messageDialogView;

        /// <summary>
        /// Read only by ShowDialogEx. It starts as that call's isClose argument. Msg_Closing sets
        /// it to true when a Cancel-mode window closes without a DialogResult.
        /// </summary>
        private static bool _isClose;

        /// <summary>
        /// Set by the second button's handler and reset only at the start of ShowDialogEx, where it
        /// separates Custom1 from a plain Cancel.
        /// </summary>
        private static bool _cancelClicked;

        #endregion

        /// <summary>
        /// 构建对话框
        /// </summary>
        public MessageDialogView()
        {
            // Loads the XAML, so named parts such as btnConfirm and btnCancel exist before the
            // show methods touch them.
            InitializeComponent();
            // A default caption only; every show method overwrites DisplayName with its title
            // argument, even when that argument is null.
            this.DisplayName = "Quabevo Message";
            this.ShowInTaskbar = false;
            // CenterOwner places the window over the Owner that the show methods assign before
            // showing it.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
        #region 非拥塞对话框
        /// <summary>
        /// 非拥塞对话框，点击关闭显示下一个
        /// </summary>
        private static bool _singltonShown = false;

        /// <summary>
        /// 显示毛玻璃的特效
        /// </summary>
        private static void ApplyBlurEffect()
        {
            // Finds the shell's ViewManager type by name at run time. Assembly.Load throws when
            // the named assembly cannot be located.
            Assembly assembly = Assembly.Load("Quabevo.Shell.Interface");
            Type type = assembly.GetType("Quabevo.Shell.Interface.ViewModels.ViewManager");
            // GetMethod with an empty type array matches only an overload that takes no
            // parameters. It returns null when there is none, which the check below turns into a
            // silent return.
            MethodInfo methodInfo = type.GetMethod("ApplyBlurEffect", new Type[0]);
            if (methodInfo == null)
            {
                return;
            }
            // A null target invokes the method as a static one, with no arguments.
            methodInfo.Invoke(null, null);
        }

        /// <summary>
        /// 还原效果
        /// </summary>
        private static void ResetWindowEffect()
        {
            // Same lookup and silent return as ApplyBlurEffect, here for the method that removes
            // the blur.
            Assembly assembly = Assembly.Load("Quabevo.Shell.Interface");
            Type type = assembly.GetType("Quabevo.Shell.Interface.ViewModels.ViewManager");
            MethodInfo methodInfo = type.GetMethod("ResetWindowEffect", new Type[0]);
            if (methodInfo == null)
            {
                return;
            }
            methodInfo.Invoke(null, null);
        }

        /// <summary>
        /// 弹出对话框
        /// </summary>
        /// <param name="ownerWindow">the owner window</param>
        /// <param name="message">提示信息</param>
        /// <param name="title">标题</param>
        /// <param name="messageDialog">按钮类型</param>
        /// <param name="messageDialogImage">告警图标类型</param>
        /// <param name="confirmContent">确认按钮的title文字</param>
        /// <param name="cancelContent">取消按钮的title文字</param>
        /// <param name="messageLink">指向网页的链接文字</param>
        /// <param name="messageLinkUri">指向网页的链接地址</param>
        /// <param name="closeWindowCommand">关闭窗口时的操作方式</param>
        /// <param name="canmemory">可以记住用户选择</param>
        /// <param name="memorymessage">记住用户选择的文字</param>
        /// <param name="isClose">true:右上角点击关闭时优先级提示是否退出  false:默认不显示</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResultEx ShowDialogEx(Window window
            , string message
            , MessageDialogButton messageDialogButton = MessageDialogButton.OK
            , MessageDialogImage messageDialogImage = MessageDialogImage.Information
            , string confirmContent = null
            , string cancelContent = null
            , string title = null
            , CloseWindowCommand closeWindowCommand = CloseWindowCommand.Cancel)
        {
            // Clears any close callback still pending, so only ShowSuccess with a callback runs
            // one when its window closes.
            _confirm = null;
            // A null title falls back to the localized PromptingMessage text. No link is passed,
            // and canmemory and isClose keep their default of false.
            return ShowDialogEx(window, message, title ?? LanguageReader.GetValue("PromptingMessage"), messageDialogButton, messageDialogImage, confirmContent, cancelContent, null, null, closeWindowCommand);
        }

        /// <summary>
        /// Full form behind the Ex results. Besides OK and Cancel, it can report Close for a window
        /// shut without a button, and Custom1 for the second button of an OK dialog that was given
        /// a cancel caption.
        /// </summary>
        public static MessageDialogResultEx ShowDialogEx(Window ownerWindow
            , string message
            , string title
            , MessageDialogButton messageDialog
            , MessageDialogImage messageDialogImage = MessageDialogImage.Success
            , string confirmContent = null
            , string cancelContent = null
            , string messageLink = null
            , string messageLinkUri = null
            , CloseWindowCommand closeWindowCommand = CloseWindowCommand.Cancel
            , bool canmemory = false
            , string memorymessage = "不再提示"
            , bool isClose=false
            )
        {
            bool? dialogResult;
            // Resetting both static flags here keeps an earlier dialog's outcome from leaking into
            // this call's result.
            _isClose = isClose;
            _cancelClicked = false;
            // An OK dialog given a second caption shows that button too; clicking it gives Custom1.
            var isCustom1 = messageDialog == MessageDialogButton.OK && cancelContent != null;
            dialogResult = null;
            // All window work runs inside UIThread.Invoke, and dialogResult is read after Invoke
            // returns. If the lambda has not set it by then, it stays null and maps to Cancel.
            UIThread.Invoke(() =>
                {
                    // Every text goes through LanguageReader, so confirmContent and cancelContent
                    // act as resource keys here, unlike in ShowDialog, which uses its captions as
                    // given. The Ok and Cancel entries are the fallback when the lookup yields
                    // null.
                    var viewModal = new MessageDialogView
                    {
                        ConfirmContent = LanguageReader.GetValue(confirmContent) ?? LanguageReader.GetValue("Ok"),
                        CancelContent = LanguageReader.GetValue(cancelContent) ?? LanguageReader.GetValue("Cancel"),
                        Message = LanguageReader.GetValue(message),
                        DisplayName = title,
                        OKCancelVisibility = messageDialog == MessageDialogButton.OKCancel || isCustom1 ? Visibility.Visible : Visibility.Collapsed,
                        MessageDialogImageSource = MessageDialogImgDic[messageDialogImage],
                        MessageLink = messageLink,
                        MessageLinkUri = messageLinkUri,
                        _closeWindowCommand = closeWindowCommand,
                        CanMemory = canmemory,
                        MemoryMessage = LanguageReader.GetValue(memorymessage)
                    };

                    // Kept in the static field so that ShowMemoryDialog can read this window's
                    // state after it closes.
                    _messageDialogView = viewModal;
                    // Owner choice: the given window; otherwise the first application window whose
                    // IsActive is true; otherwise MainWindow. If none of these exists, the dialog
                    // has no owner.
                    ownerWindow = ownerWindow ?? Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;
                    if (ownerWindow != null)
                    {
                        viewModal.Owner = ownerWindow;
                        // Both handlers are attached only when there is an owner, because
                        // DialogViewClosed unsubscribes from Owner.Activated and would need a
                        // non-null Owner.
                        ownerWindow.Activated += viewModal.OwnerDeactive;
                        viewModal.Closed += viewModal.DialogViewClosed;
                    }

                    // Applied before the modal call and removed after it returns; ShowDialog
                    // blocks until the window closes, so the blur lasts exactly as long as the
                    // dialog.
                    ApplyBlurEffect();

                    // _singltonShown is true while a dialog from this class is open. A second
                    // request then builds its window but never shows it, so dialogResult stays
                    // null. The caller gets Cancel, or Close when isClose was passed true.
                    if (!_singltonShown)
                    {
                        // Set before the blocking ShowDialog; DialogViewClosed clears it again
                        // when this window closes.
                        _singltonShown = true;
                        _messageDialogView.Activate();
                        // Blocks until the window closes, then returns the window's DialogResult.
                        dialogResult = viewModal.ShowDialog();
                    }

                    ResetWindowEffect();
                });
            // Trace: the confirm button sets DialogResult to true, giving OK. The second button
            // sets it to false, and a title-bar close in Cancel mode leaves it not true; both give
            // Cancel at this step.
            var result = (dialogResult.HasValue && dialogResult.Value) ? MessageDialogResultEx.OK : MessageDialogResultEx.Cancel;
            // Custom1 takes precedence over Cancel and Close. On an OK dialog with a cancel
            // caption, pressing the second button returns Custom1 whatever isClose holds.
            if (isCustom1 && _cancelClicked)
                return MessageDialogResultEx.Custom1;
            // _isClose is false only when isClose was passed false and Msg_Closing did not mark a
            // close without a button, so the plain OK or Cancel is returned.
            if (!_isClose)
                return result;
            else
            {
                // Every non-OK outcome becomes Close here. That covers a title-bar close in Cancel
                // mode and, when isClose was passed true, the second button of an OK/Cancel dialog
                // as well.
                return (dialogResult.HasValue && dialogResult.Value) ? MessageDialogResultEx.OK : MessageDialogResultEx.Close;
            }
        }

        /// <summary>
        /// 弹出对话框
        /// </summary>
        /// <param name="ownerWindow">the owner window</param>
        /// <param name="message">提示信息</param>
        /// <param name="title">标题</param>
        /// <param name="messageDialog">按钮类型</param>
        /// <param name="messageDialogImage">告警图标类型</param>
        /// <param name="confirmContent">确认按钮的文字</param>
        /// <param name="cancelContent">取消按钮的文字</param>
        /// <param name="messageLink">指向网页的链接文字</param>
        /// <param name="messageLinkUri">指向网页的链接地址</param>
        /// <param name="closeWindowCommand">关闭窗口时的操作方式</param>
        /// <param name="canmemory">可以记住用户选择</param>
        /// <param name="memorymessage">记住用户选择的文字</param>
        /// <param name="exchangeButtonPosition">是否交换<确定><取消>按钮的位置</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResult ShowDialog(Window ownerWindow
            , string message
            , string title
            , MessageDialogButton messageDialog
            , MessageDialogImage messageDialogImage = MessageDialogImage.Success
            , string confirmContent = null
            , string cancelContent = null
            , string messageLink = null
            , string messageLinkUri = null
            , CloseWindowCommand closeWindowCommand = CloseWindowCommand.Cancel
            , bool canmemory = false
            , string memorymessage = "不再提示"
            , bool exchangeButtonPosition = false
            )
        {
            // Same flow as ShowDialogEx, with three differences: results are only OK or Cancel,
            // captions are used as given rather than looked up, and the button order can be
            // swapped.
            bool? dialogResult = null;
            UIThread.Invoke(() =>
                {
                    string text = LanguageReader.GetValue(message);
                    // Turns each literal backslash-r-backslash-n sequence in the looked-up text
                    // into a real line break, so a stored "A\r\nB" shows as two lines. A null or
                    // empty result passes through unchanged.
                    text = !string.IsNullOrEmpty(text) ? text.Replace("\\r\\n", "\r\n") : text;
                    var viewModal = new MessageDialogView
                    {
                        ConfirmContent = confirmContent ?? LanguageReader.GetValue("Ok"),
                        CancelContent = cancelContent ?? LanguageReader.GetValue("Cancel"),
                        Message = text,
                        DisplayName = title,
                        OKCancelVisibility = messageDialog == MessageDialogButton.OKCancel ? Visibility.Visible : Visibility.Collapsed,
                        MessageDialogImageSource = MessageDialogImgDic[messageDialogImage],
                        MessageLink = messageLink,
                        MessageLinkUri = messageLinkUri,
                        _closeWindowCommand = closeWindowCommand,
                        CanMemory = canmemory,
                        MemoryMessage = LanguageReader.GetValue(memorymessage)
                    };

                    // Trades whatever Dock values the XAML gives the two buttons, so each takes
                    // the other's side of the DockPanel. With false, the layout is left as it is.
                    if (exchangeButtonPosition)
                    {
                        Dock confirmDock = DockPanel.GetDock(viewModal.btnConfirm);
                        Dock cancelDock = DockPanel.GetDock(viewModal.btnCancel);
                        DockPanel.SetDock(viewModal.btnConfirm, cancelDock);
                        DockPanel.SetDock(viewModal.btnCancel, confirmDock);
                    }

                    _messageDialogView = viewModal;
                    ownerWindow = ownerWindow ?? Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;
                    if (ownerWindow != null)
                    {
                        viewModal.Owner = ownerWindow;
                        ownerWindow.Activated += viewModal.OwnerDeactive;
                        viewModal.Closed += viewModal.DialogViewClosed;
                    }

                    ApplyBlurEffect();

                    // Same one-at-a-time guard as ShowDialogEx: while another dialog is open, this
                    // window is never shown and the call returns Cancel.
                    if (!_singltonShown)
                    {
                        _singltonShown = true;
                        _messageDialogView.Activate();
                        dialogResult = viewModal.ShowDialog();
                    }

                    ResetWindowEffect();
                });
            // Only an explicit true maps to OK; false, or null when the window was not shown, maps
            // to Cancel. Msg_Closing turns a title-bar close into true when CloseWindowCommand.OK
            // was chosen.
            return (dialogResult.HasValue && dialogResult.Value) ? MessageDialogResult.OK : MessageDialogResult.Cancel;
        }

        /// <summary>
        /// 对话框的Closed事件
        /// 执行回调函数,并解除与父窗口的事件绑定
        /// </summary>
        public void DialogViewClosed(object sender, EventArgs e)
        {
            // Clearing the flag before the callback lets the next show call display its window,
            // even one made from inside the callback below.
            _singltonShown = false;
            if (_confirm != null)
            {
                // The callback runs once and is then cleared, so a later dialog does not repeat
                // it.
                _confirm();
            }
            _confirm = null;

            // Owner is non-null here, because this handler is attached only together with the
            // owner's Activated handler. Removing both drops the event links between the owner and
            // the dialog.
            this.Owner.Activated -= this.OwnerDeactive;
            Closed -= this.DialogViewClosed;
        }

        /// <summary>
        /// 当主窗体失去焦点时，对话框刷新到前台
        /// </summary>
        public void OwnerDeactive(object sender, EventArgs e)
        {
            // Attached to the owner's Activated event: whenever the owner becomes active, the
            // dialog activates itself again and stays in front of it.
            this.Activate();
        }

        /// <summary>
        /// 从窗体中心弹出成功信息对话框
        /// 仅显示确认按钮
        /// </summary>
        /// <param name="ownerView"> 拥有该对话框的窗口</param>
        /// <param name="message">提示信息</param>
        /// <param name="confirm">对话框关闭后的回调函数</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResult ShowSuccess(Window ownerView, string message, Action confirm = null)
        {
            // Set before showing: the modal dialog runs it from DialogViewClosed.
            _confirm = confirm;
            // The four-argument overload and the full ShowDialog both leave _confirm alone, so the
            // callback survives until the window's Closed event.
            MessageDialogResult result = ShowSuccess(ownerView, message, null, null);
            return result;
        }

        /// <summary>
        /// 从窗体中心弹出成功信息对话框
        /// 仅显示确认按钮
        /// </summary>
        /// <param name="ownerView"> 拥有该对话框的窗口</param>
        /// <param name="message">提示信息</param>
        /// <param name="messageLink">指向网页的链接文字</param>
        /// <param name="messageLinkUri">指向网页的链接地址</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResult ShowSuccess(Window ownerView, string message, string messageLink, string messageLinkUri)
        {
            // Unlike the other wrappers, this overload does not reset _confirm, which is what lets
            // the callback overload above pass its callback through.
            return ShowDialog(ownerView, message, LanguageReader.GetValue("PromptingMessage"), MessageDialogButton.OK, MessageDialogImage.Success, messageLink: messageLink, messageLinkUri: messageLinkUri);
        }

        /// <summary>
        /// 弹出对话框
        /// </summary>
        /// <param name="window">父窗体</param>
        /// <param name="message">提示信息</param>
        /// <param name="messageDialogButton">按钮类型</param>
        /// <param name="messageDialogImage">图标类型</param>
        /// <param name="title">标题</param>
        /// <param name="confirmContent"> The confirm content </param>
        /// <param name="cancelContent"> The cancel content</param>
        /// <param name="closeWindowCommand"> The close window command.</param>
        /// <param name="exchangeButtonPosition"> whether the button <Ok> <Cancel> positions are exchanged</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResult ShowDialog(Window window
                                                        , string message
                                                        , MessageDialogButton messageDialogButton = MessageDialogButton.OK
                                                        , MessageDialogImage messageDialogImage = MessageDialogImage.Information
                                                        , string confirmContent = null
                                                        , string cancelContent = null
                                                        , string title = null
                                                        , CloseWindowCommand closeWindowCommand = CloseWindowCommand.Cancel
                                                        , bool exchangeButtonPosition = false)
        {
            _confirm = null;
            // exchangeButtonPosition is passed by name because the optional parameters before it,
            // canmemory and memorymessage, are skipped and keep their defaults.
            return ShowDialog(window, message, title ?? LanguageReader.GetValue("PromptingMessage"), messageDialogButton, messageDialogImage, confirmContent, cancelContent, null, null, closeWindowCommand, exchangeButtonPosition: exchangeButtonPosition);
        }

        /// <summary>
        /// 显示记忆告警消息。不再提示给用户，会默认进入记忆的操作选择并隐藏对话框
        /// </summary>
        /// <param name="window">父窗体</param>
        /// <param name="message">提示信息</param>
        /// <param name="memorymessage">用户选择的设置后不再提示的消息</param>
        /// <param name="messageDialogButton">按钮类型</param>
        /// <param name="messageDialogImage">告警图标</param>
        /// <param name="title">标题</param>
        /// <param name="confirmContent">确认按钮文字</param>
        /// <param name="cancelContent">取消按钮文字</param>
        /// <param name="closeWindowCommand">执行的方式</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResult ShowMemoryDialog(Window window
                                                        , string message
                                                        , string memorymessage
                                                        , Action<bool> memoryaction
                                                        , MessageDialogButton messageDialogButton = MessageDialogButton.OK
                                                        , MessageDialogImage messageDialogImage = MessageDialogImage.Information
                                                        , string confirmContent = null
                                                        , string cancelContent = null
                                                        , string title = null
                                                        , CloseWindowCommand closeWindowCommand = CloseWindowCommand.Cancel)
        {
            _confirm = null;
            // canmemory is forced to true so the checkbox is shown, with memorymessage as its
            // localized label.
            MessageDialogResult result = ShowDialog(window, message, title ?? LanguageReader.GetValue("PromptingMessage"), messageDialogButton, messageDialogImage, confirmContent, cancelContent, null, null, closeWindowCommand, canmemory: true, memorymessage: memorymessage);
            // memoryaction runs only after OK. A Cancel, or a request blocked by an open dialog,
            // skips it.
            if (result == MessageDialogResult.OK)
            {
                if (memoryaction != null)
                {
                    // Reads NotWarnAgain from the static _messageDialogView, which is the window
                    // this call just built, after it has closed.
                    memoryaction(_messageDialogView.NotWarnAgain);
                    memoryaction = null;
                }
            }
            return result;
        }

        /// <summary>
        /// 显示带链接的告警对话框
        /// </summary>
        /// <param name="ownerView">父窗体</param>
        /// <param name="message">提示信息</param>
        /// <param name="messageLink">指向网页的链接文字</param>
        /// <param name="messageLinkUri">指向网页的链接地址</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResult ShowWarning(Window ownerView, string message, string messageLink, string messageLinkUri)
        {
            // Warning icon with a link; the button set is always OK only.
            _confirm = null;
            return ShowDialog(ownerView, message, LanguageReader.GetValue("PromptingMessage"), MessageDialogButton.OK, MessageDialogImage.Warning, messageLink: messageLink, messageLinkUri: messageLinkUri);
        }

        /// <summary>
        /// 显示告警对话框
        /// </summary>
        /// <param name="ownerView">父窗体</param>
        /// <param name="message">提示信息</param>
        /// <param name="messageDialogButton">按钮类型</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResult ShowWarning(Window ownerView, string message, MessageDialogButton messageDialogButton = MessageDialogButton.OK)
        {
            _confirm = null;
            return ShowDialog(ownerView, message, LanguageReader.GetValue("PromptingMessage"), messageDialogButton, MessageDialogImage.Warning);
        }

        /// <summary>
        /// 显示错误对话框
        /// </summary>
        /// <param name="ownerView">父窗体</param>
        /// <param name="message">提示信息</param>
        /// <param name="messageDialogButton">按钮类型</param>
        public static void ShowError(Window ownerView, string message, MessageDialogButton messageDialogButton = MessageDialogButton.OK)
        {
            _confirm = null;
            // The result is discarded here; ShowErrorDialog makes the same call and returns it.
            ShowDialog(ownerView, message, LanguageReader.GetValue("ExceptionMessage"), messageDialogButton, MessageDialogImage.Error);
        }

        /// <summary>
        /// 显示错误对话框
        /// </summary>
        /// <param name="window">父窗体</param>
        /// <param name="message">提示信息</param>
        /// <param name="messageDialogButton">按钮类型</param>
        /// <returns>对话框的执行结果。如果是取消，则返回MessageDialogResult.Cancel</returns>
        public static MessageDialogResult ShowErrorDialog(Window window, string message, MessageDialogButton messageDialogButton = MessageDialogButton.OK)
        {
            _confirm = null;
            return ShowDialog(window, message, LanguageReader.GetValue("ExceptionMessage"), messageDialogButton, MessageDialogImage.Error);
        }

        /// <summary>
        /// 点击告警框的确认按钮，触发该函数
        /// 关闭对话框并向调用方返回true
        /// </summary>
        /// <param name="sender">消息源</param>
        /// <param name="e">事件参数</param>
        private void Confirm(object sender, RoutedEventArgs e)
        {
            // DialogResult can be set only on a window shown with ShowDialog. The IsThreadModal
            // check and the InvalidOperationException catch keep any other use from throwing, and
            // the finally block closes the window either way.
            try
            {
                if (ComponentDispatcher.IsThreadModal)
                {
                    this.DialogResult = true;
                }
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// 点击告警框的<取消> 关闭对话框
        /// </summary>
        /// <param name="sender">消息源</param> 
        /// <param name="e">事件参数</param>
        private void Cancel(object sender, RoutedEventArgs e)
        {
            // Recorded for ShowDialogEx, which turns it into Custom1 when the second button
            // belongs to an OK dialog with a cancel caption.
            _cancelClicked = true;
            // Assigning DialogResult on a modal window closes it, so ShowDialog returns false
            // without a Close call.
            this.DialogResult = false;
        }

        #region  For Close button

        /// <summary>
        /// 为关闭按钮的一组命令（关闭按钮的执行资源）指定 CanExecute 处理程序。
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event args. </param>
        public void CanCloseWindow(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Always true, so the bound close command is never disabled, while its Executed
            // handler below does nothing.
            e.CanExecute = true;
        }

        /// <summary>
        /// 屏蔽回车退出的设定。
        /// </summary>
        /// <param name="sender"> The sender.</param>
        /// <param name="e"> The event args.</param>
        public void CloseWindow(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
        }
        #endregion

        #region 实现属性改变通知 All

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发属性值改变通知
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means that a handler removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// 超链接的命令
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void MessageLinkClick(object sender, RoutedEventArgs e)
        {
            // Passes MessageLinkUri to Process.Start as given.
            System.Diagnostics.Process.Start(MessageLinkUri);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender">触发事件的发送方</param>
        /// <param name="e">传递的参数</param>
        private void Msg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // In CloseWindowCommand.OK mode, a close with no DialogResult yet, such as the
            // title-bar button, is turned into true so the caller sees OK. A result already set by
            // a button is kept.
            if (_closeWindowCommand == CloseWindowCommand.OK)
            {
                try
                {
                    // Same modal check and InvalidOperationException catch as Confirm, since
                    // DialogResult can be set only on a modal window.
                    if (ComponentDispatcher.IsThreadModal)
                    {
                        if (DialogResult == null)
                        {
                            this.DialogResult = true;
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }

            // In CloseWindowCommand.Cancel mode the result is left alone, but a close with no
            // DialogResult marks _isClose, so ShowDialogEx reports Close instead of Cancel.
            if (_closeWindowCommand == CloseWindowCommand.Cancel)
            {
                if (!this.DialogResult.HasValue)
                {
                    _isClose = true;
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Handles the Loaded event of the tb control.
        /// </summary>
        /// <param name="sender"> The source of the event.</param>
        /// <param name="e"> The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void tb_Loaded(object sender, RoutedEventArgs e)
        {
            // The sender is cast to the library's HtmlTextBlock, whose HtmlText length drives the
            // width.
            var tb=sender as Quabevo.Core.WPF.Infrastructure.Controls.HtmlTextBlock;
            // The width is 14 times the square root of length*5/3, with the product and division
            // done in integers before the root. Example: 60 characters give 300/3 = 100, root 10,
            // width 140. 240 characters give 400, root 20, width 280, so four times the text only
            // doubles the width.
            tb.Width = 14*Math.Sqrt(tb.HtmlText.Length * 5/3);
            // With the text block's width fixed, WidthAndHeight lets the window resize to fit the
            // text block and the rest of its content.
            SizeToContent = SizeToContent.WidthAndHeight;

        }
    }

    #region MessageDialog

    /// <summary>
    /// 对话框的按钮类型
    /// </summary>
    public enum MessageDialogButton
    {
        /// <summary>
        /// 同时显示确认和取消按钮
        /// </summary>
        OKCancel,

        /// <summary>
        /// 仅显示确认按钮
        /// </summary>
        OK,

        // Other names the callers use for the same buttons.
        YesNo = OKCancel
    }

    /// <summary>
    /// 对话框的图标类型
    /// </summary>
    public enum MessageDialogImage
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,

        /// <summary>
        /// 警告
        /// </summary>
        Warning,

        /// <summary>
        /// 错误
        /// </summary>
        Error,

        /// <summary>
        /// 信息
        /// </summary>
        Information,

        /// <summary>
        /// 没有图标
        /// </summary>
        None,

        /// <summary>
        /// 询问
        /// </summary>
        Question,

        /// <summary>
        /// 禁止
        /// </summary>
        Forbid
    }

    /// <summary>
    /// 对话框的执行结果
    /// </summary>
    public enum MessageDialogResult
    {
        /// <summary>
        /// 确定
        /// </summary>
        OK,

        /// <summary>
        /// 取消
        /// </summary>
        Cancel,

        // Other names the callers use for the same results.
        Yes = OK,
        /// <summary>
        /// Aliases hold the same numeric value as the member they copy, so a result equals No
        /// exactly when it is Cancel. A switch cannot list an alias next to that member, since the
        /// case labels would collide.
        /// </summary>
        No = Cancel,
        Affirmative = OK,
        Negative = Cancel,
        Confirm = OK
    }

    /// <summary>
    /// The CloseWindowCommand enum.
    /// </summary>
    public enum CloseWindowCommand
    {
        /// <summary>
        /// Defines the OK.
        /// </summary>
        OK,

        /// <summary>
        /// Defines the Cancel.
        /// </summary>
        Cancel,
    }

    /// <summary>
    /// Defines the <see cref="MessageDialogResultEx" />.
    /// </summary>
    public enum MessageDialogResultEx
    {
        /// <summary>
        /// Defines the OK.
        /// </summary>
        OK,

        /// <summary>
        /// Defines the Cancel.
        /// </summary>
        Cancel,

        /// <summary>
        /// Defines the Close.
        /// </summary>
        Close,

        /// <summary>
        /// The second button, when it carries its own caption.
        /// </summary>
        Custom1
    }

    #endregion

}
