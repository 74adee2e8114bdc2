/*
 * Attached properties that, once IsEnableLostFocusCheck is turned on for a GridAutoCompleteBox,
 * hook its LostFocus event to check the typed text against existing records of the kind named by
 * CheckType. For supplier, customer and product kinds, the handler runs an exact-match search and
 * takes the first hit. For projects, it checks the box's current SelectedItem instead.
 * LastSaveText holds the last text that was matched, so leaving the box with the same text does
 * nothing; it is reset to empty when no match is found. Clearing is skipped while the drop-down is
 * open. QuabevoRequest is a separate helper that runs a request under the loading indicator and
 * hands the response to a completion callback.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.Base.Behaviors
{
    public class CheckExistingBehavior
    {
        /// <summary>
        /// Off by default. Turning it on attaches the LostFocus check chosen by CheckType at that
        /// moment, so CheckType must be set before this property; changing CheckType later does not
        /// swap the attached handler.
        /// </summary>
        public static readonly DependencyProperty IsEnableLostFocusCheckProperty =
            DependencyProperty.RegisterAttached("IsEnableLostFocusCheck", typeof(bool), typeof(GridAutoCompleteBox), new PropertyMetadata(false, OnEnableLostFocusCheckChanged));

        public static bool GetIsEnableLostFocusCheck(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnableLostFocusCheckProperty);
        }

        public static void SetIsEnableLostFocusCheck(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnableLostFocusCheckProperty, value);
        }

        /// <summary>
        /// Selects which LostFocus check is attached and defaults to "Supplier". Any value other
        /// than Supplier, ProdCustomNo, ProdName, Customer or Project attaches nothing.
        /// </summary>
        public static readonly DependencyProperty CheckTypeProperty =
      DependencyProperty.RegisterAttached("CheckType", typeof(string), typeof(GridAutoCompleteBox), new PropertyMetadata("Supplier"));

        public static string GetCheckType(DependencyObject obj)
        {
            return (string)obj.GetValue(CheckTypeProperty);
        }

        public static void SetCheckType(DependencyObject obj, string value)
        {
            obj.SetValue(CheckTypeProperty, value);
        }

        // 上次保存在数据库的值
        public static readonly DependencyProperty LastSaveTextProperty =
  DependencyProperty.RegisterAttached("LastSaveText", typeof(string), typeof(CheckExistingBehavior), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// LastSaveText starts empty, so the first non-empty text always triggers a lookup; after a
        /// match it stores the matched text, and after a miss it is emptied again.
        /// </summary>
        public static string GetLastSaveText(DependencyObject obj)
        {
            return (string)obj.GetValue(LastSaveTextProperty);
        }

        public static void SetLastSaveText(DependencyObject obj, string value)
        {
            obj.SetValue(LastSaveTextProperty, value);
        }

        /// <summary>
        /// Runs when IsEnableLostFocusCheck changes. It ignores anything that is not a
        /// GridAutoCompleteBox and reads CheckType once to pick the handler. The handlers close
        /// over autobox, so each reads the box's Text and LastSaveText at the moment focus is lost.
        /// </summary>
        private static void OnEnableLostFocusCheckChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var autobox = d as GridAutoCompleteBox;
            if (autobox == null)
                return;
            var type = GetCheckType(autobox);
            switch (type)
            {
                // 供应商
                case "Supplier":
                    autobox.LostFocus += (sender, e1) =>
                    {
                        var text = autobox.Text;
                        SupplierInfo selectedInfo = null;
                        // Empty text, or text equal to LastSaveText, skips the lookup entirely, so
                        // emptying a supplier box leaves its selection and LastSaveText as they
                        // were. Example: LastSaveText "S01" and Text "S01" means no request is
                        // sent.
                        if (text.IsNotNullOrEmpty() && GetLastSaveText(autobox) != text)
                        {
                            var response = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetSearchTipInOthers(text, QuabevoProdSearchType.Equal);
                            // A null response leaves the box untouched, and LastSaveText keeps its
                            // old value, so the next LostFocus with the same text searches again.
                            if (response == null)
                                return;

                            var searchInfos = response.Infos;
                            // With several exact matches, the first one returned wins; an empty or
                            // null list leaves selectedInfo null.
                            if (searchInfos != null && searchInfos.Count > 0)
                                selectedInfo = searchInfos.FirstOrDefault();

                            // A supplier match is applied even while the drop-down is open.
                            // Recording the text first means the next LostFocus with the same text
                            // sends no request.
                            if (selectedInfo != null)
                            {
                                SetLastSaveText(autobox, text);
                                autobox.SelectItem(selectedInfo);
                            }
                            else
                            {
                                // With no match, the selection and LastSaveText are cleared only
                                // when the drop-down is closed; while it is open, nothing changes.
                                if (!autobox.IsDropDownOpen)
                                {
                                    SetLastSaveText(autobox, string.Empty);
                                    autobox.SelectItem(null);
                                }
                            }
                        }
                    };
                    break;
                // 货品(物料)编码
                case "ProdCustomNo":
                    autobox.LostFocus += (sender, e1) =>
                    {
                        var text = autobox.Text;
                        // Unlike the supplier check, empty text here clears the product through
                        // the else branch, provided the drop-down is closed.
                        if (text.IsNotNullOrEmpty())
                        {
                            // Unchanged text returns before any request is made.
                            if (GetLastSaveText(autobox) == text)
                                return;

                            ProdInfo selectedInfo = null;
                            // Exact-match search on the displayCode field.
                            var response = QuabevoRequestInfo.QuabevoProductRequestInfo
                                                          .GetSearchTipInOthers("displayCode", text, QuabevoProdSearchType.Equal);
                            if (response == null)
                                return;

                            var searchInfos = response.Infos;
                            if (searchInfos != null && searchInfos.Count > 0)
                                selectedInfo = searchInfos.FirstOrDefault();


                            // The box's DataContext is expected to be a ProdInfoOfBill. CellType
                            // is set to ProdCustomNo before ChangeCurrentItem runs, and it is set
                            // even when the result is then skipped because the drop-down is open.
                            var prod = autobox.DataContext as ProdInfoOfBill;
                            prod.CellType = ChangeCellType.ProdCustomNo;
                            if (selectedInfo != null)
                            {
                                // A match found while the drop-down is open is not applied and
                                // LastSaveText is not updated, so the same search runs again on
                                // the next LostFocus.
                                if (!autobox.IsDropDownOpen)
                                {
                                    SetLastSaveText(autobox, text);
                                    autobox.ChangeCurrentItem(selectedInfo);
                                }
                            }
                            else
                            {
                                if (!autobox.IsDropDownOpen)
                                {
                                    SetLastSaveText(autobox, string.Empty);
                                    autobox.ChangeCurrentItem(null);
                                }
                            }
                        }
                        else
                        {
                            if (!autobox.IsDropDownOpen)
                            {
                                SetLastSaveText(autobox, string.Empty);
                                autobox.ChangeCurrentItem(null);
                            }
                        }
                    };
                    break;
                case "ProdName":
                    // 货品名称
                    autobox.LostFocus += (sender, e1) =>
                    {
                        var text = autobox.Text;
                        if (text.IsNotNullOrEmpty())
                        {
                            if (GetLastSaveText(autobox) == text)
                                return;

                            ProdInfo selectedInfo = null;
                            // Same flow as the ProdCustomNo case, but it searches the name field
                            // and tags CellType as ProdName.
                            var response = QuabevoRequestInfo.QuabevoProductRequestInfo.GetSearchTipInOthers("name", text, QuabevoProdSearchType.Equal);
                            if (response == null)
                                return;

                            var searchInfos = response.Infos;
                            if (searchInfos != null && searchInfos.Count > 0)
                                selectedInfo = searchInfos.FirstOrDefault();

                            var prod = autobox.DataContext as ProdInfoOfBill;
                            prod.CellType = ChangeCellType.ProdName;

                            if (selectedInfo != null)
                            {
                                if (!autobox.IsDropDownOpen)
                                {
                                    SetLastSaveText(autobox, text);
                                    autobox.ChangeCurrentItem(selectedInfo);
                                }
                            }
                            else
                            {
                                if (!autobox.IsDropDownOpen)
                                {
                                    SetLastSaveText(autobox, string.Empty);
                                    autobox.ChangeCurrentItem(null);
                                }
                            }
                        }
                        else
                        {
                            if (!autobox.IsDropDownOpen)
                            {
                                SetLastSaveText(autobox, string.Empty);
                                autobox.ChangeCurrentItem(null);
                            }
                        }

                    };
                    break;
                // 客户
                case "Customer":
                    autobox.LostFocus += (sender, e1) =>
                    {
                        var text = autobox.Text;
                        // The customer check mirrors the supplier one: empty or unchanged text
                        // does nothing, and a match is applied whether or not the drop-down is
                        // open.
                        if (text.IsNotNullOrEmpty() && GetLastSaveText(autobox) != text)
                        {
                            var response = QuabevoRequestInfo.QuabevoCustomerRequestInfo.GetSearchTipInOthers(text, QuabevoProdSearchType.Equal);
                            CustomerInfo selectedInfo = null;
                            if (response == null)
                                return;

                            var searchInfos = response.Infos;
                            if (searchInfos != null && searchInfos.Count > 0)
                                selectedInfo = searchInfos.FirstOrDefault();

                            if (selectedInfo != null)
                            {
                                SetLastSaveText(autobox, text);
                                autobox.SelectItem(selectedInfo);
                            }
                            else
                            {
                                if (!autobox.IsDropDownOpen)
                                {
                                    SetLastSaveText(autobox, string.Empty);
                                    autobox.SelectItem(null);
                                }
                            }
                        }
                    };
                    break;
                // 项目
                case "Project":
                    autobox.LostFocus += (sender, e1) =>
                    {
                        var text = autobox.Text;
                        if (text.IsNotNullOrEmpty() && GetLastSaveText(autobox) != text)
                        {
                            // No request is made here. The text counts as matched only if the box
                            // already holds a Project as its SelectedItem, which is then selected
                            // again.
                            var selectedItem = autobox.SelectedItem as Project;
                            if (selectedItem != null)
                            {
                                SetLastSaveText(autobox, text);
                                autobox.SelectItem(selectedItem);
                            }
                            else
                            {
                                if (!autobox.IsDropDownOpen)
                                {
                                    SetLastSaveText(autobox, string.Empty);
                                    autobox.SelectItem(null);
                                }

                            }
                        }
                    };
                    break;
                // Unknown CheckType values attach no handler.
                default:
                    return;

            }
        }

        /// <summary>
        /// Runs quabevoAction under ViewManager.ShowLoading and passes whatever it returned to
        /// completdAction, both from the second delegate and from the third, which receives an
        /// exception argument. The first delegate reports true only for a non-null response whose
        /// ReturnCode is Success. quabevoResponse is shared by the closures, so if quabevoAction
        /// throws, it is never assigned and completdAction receives null.
        /// </summary>
        public static void QuabevoRequest(Func<QuabevoResponseInfoBase> quabevoAction, Action<QuabevoResponseInfoBase> completdAction, ScreenViewModelExtension.RequestErrorType? requestErrorType = null)
        {
            QuabevoResponseInfoBase quabevoResponse = null;
            ViewManager.ShowLoading(() =>
            {
                quabevoResponse = quabevoAction();
                if (quabevoResponse == null || quabevoResponse.ReturnCode != ResponseReturnCode.Success)
                    return false;

                return true;

            },
            () =>
            {
                completdAction(quabevoResponse);
            },
            (ex) =>
            {
                completdAction(quabevoResponse);
            });
        }
    }
}
