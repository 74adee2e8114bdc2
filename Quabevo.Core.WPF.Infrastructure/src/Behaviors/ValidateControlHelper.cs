/*
 * Attached properties that push a control's bound values back to their sources on demand and keep
 * a record of controls that end up with validation errors. Setting DoUpdateSource to true on a
 * supported control runs its coerce callback. That callback calls UpdateSource on the control's
 * relevant bindings, then appends the control to its ErrorControlList if Validation reports an
 * error and the control is loaded. Setting ErrorControlList on a control hooks its Unloaded event,
 * so the control removes itself from that list when it unloads. No Behavior attach or detach logic
 * is defined; all work happens in static attached-property callbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Microsoft.Windows.Controls;
using DatePicker = Microsoft.Windows.Controls.DatePicker;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    ///     为了在Control验证失败后，在失去焦点的时候不走Validation报错机制，所以加入此机制
    /// </summary>
    public class ValidateControlHelper : Behavior<FrameworkElement>
    {
        #region DoUpdateSource

        /// <summary>
        ///     DoUpdateSource依存属性，用于记录是否执行Update Source操作
        /// </summary>
        public static readonly DependencyProperty DoUpdateSourceProperty =
            DependencyProperty.RegisterAttached("DoUpdateSource", typeof(bool), typeof(ValidateControlHelper),
                new UIPropertyMetadata(false, null, ValidationHelperValueChanged));

        /// <summary>
        ///     获取DoUpdateSource
        /// </summary>
        /// <param name="obj">要获取的依赖属性对象</param>
        /// <returns>DoUpdateSource</returns>
        public static bool GetDoUpdateSource(DependencyObject obj)
        {
            // A control with no value set reads the registered default of false.
            return (bool) obj.GetValue(DoUpdateSourceProperty);
        }

        /// <summary>
        ///     设置DoUpdateSource
        /// </summary>
        /// <param name="obj">要设置的依赖属性对象</param>
        /// <param name="value">DoUpdateSource</param>
        public static void SetDoUpdateSource(DependencyObject obj, bool value)
        {
            obj.SetValue(DoUpdateSourceProperty, value);
        }

        /// <summary>
        ///     DoUpdateSource的值改变后执行，用于更新属性值并实施验证
        /// </summary>
        /// <param name="d"></param>
        /// <param name="basevalue"></param>
        /// <returns></returns>
        private static object ValidationHelperValueChanged(DependencyObject d, object basevalue)
        {
            //如果没有要执行的操作，直接返回
            if (basevalue == null || !bool.Parse(basevalue.ToString()))
            {
                // This method is registered as the coerce callback, and the change callback is
                // null, so it runs when a value is set and whatever it returns becomes the stored
                // value; it always returns the incoming value. A null or false value exits here
                // without pushing any binding or touching the error list.
                return basevalue;
            }

            //执行UpdateSource操作
            if (d is TextBoxEx)
            {
                //更新属性值
                var currentBindingExpression = GetBindingExpression(d as TextBoxEx, TextBox.TextProperty);
                // GetBindingExpression falls back to a MultiBinding, so a TextBoxEx whose Text
                // uses either a Binding or a MultiBinding is pushed; with neither, nothing
                // happens.
                if (currentBindingExpression != null)
                {
                    currentBindingExpression.UpdateSource();
                }
            }
            else if (d is ComboBoxEx)
            {
                //更新属性值
                var currentBindingExpression = GetBindingExpression(d as ComboBoxEx, ComboBox.TextProperty);
                // ComboBoxEx pushes up to three independent bindings in this order: Text,
                // SelectedValueEx, then SelectedItem. For example, a combo bound on Text and
                // SelectedItem writes two sources, Text first.
                if (currentBindingExpression != null)
                {
                    currentBindingExpression.UpdateSource();
                }

                //更新属性值
                var currentBindingExpressionEx = GetBindingExpression(d as ComboBoxEx, ComboBoxEx.SelectedValueExProperty);
                if (currentBindingExpressionEx != null)
                {
                    currentBindingExpressionEx.UpdateSource();
                }
                
                //更新属性值
                var currentBindingExpressionSelectedItem = GetBindingExpression(d as ComboBoxEx,Selector.SelectedItemProperty);
                if (currentBindingExpressionSelectedItem != null)
                {
                    currentBindingExpressionSelectedItem.UpdateSource();
                }

            }
            else if (d is AutoCompleteEmailTextBoxEx)
            {
                //更新属性值
                if ((d as AutoCompleteEmailTextBoxEx as TextBox).GetBindingExpression(TextBox.TextProperty) != null)
                {
                    (d as AutoCompleteEmailTextBoxEx as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
            }
            else if (d is DatePickerEx)
            {
                //更新属性值
                if ((d as DatePickerEx).GetBindingExpression(DatePicker.TextProperty) != null)
                {
                    (d as DatePickerEx).GetBindingExpression(DatePicker.TextProperty).UpdateSource();
                }
                // SelectedDate is pushed after Text. This branch, like the email, radio and
                // dropdown branches, uses the element's own GetBindingExpression, which finds only
                // a plain Binding.
                if ((d as DatePickerEx).GetBindingExpression(DatePicker.SelectedDateProperty) != null)
                {
                    (d as DatePickerEx).GetBindingExpression(DatePicker.SelectedDateProperty).UpdateSource();
                }
            }
            else if (d is RadioButtonEx)
            {
                //更新属性值

                if ((d as RadioButtonEx).GetBindingExpression(ToggleButton.IsCheckedProperty) != null)
                {
                    (d as RadioButtonEx).GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateSource();
                }
            }
            else if (d is GridAutoCompleteBox)
            {
                //更新属性值
                var currentBindingExpression = GetBindingExpression(d as GridAutoCompleteBox, OriginAutoCompleteBox.TextProperty);
                // Here the helper is used, so a MultiBinding on the GridAutoCompleteBox text also
                // counts.
                if (currentBindingExpression != null)
                {
                    currentBindingExpression.UpdateSource();
                }
            }
            else if (d is PriceDropDownSelectorControl)
            {
                // The branches form one if/else-if chain, so PriceDropDownSelectorControl is
                // tested before DropDownSelectorControl, and a control matching an earlier test
                // never reaches a later one. Any other control type goes straight to the error
                // check.
                var ct = (PriceDropDownSelectorControl)d;
                BindingExpression currentBindingExpression = ct.GetBindingExpression(PriceDropDownSelectorControl.SelectedContentProperty);
                if (currentBindingExpression != null)
                {
                    currentBindingExpression.UpdateSource();
                }
            }
            else if (d is DropDownSelectorControl)
            {
                var ct = (DropDownSelectorControl)d;
                BindingExpression currentBindingExpression = ct.GetBindingExpression(DropDownSelectorControl.SelectedContentProperty);
                if (currentBindingExpression != null)
                {
                    currentBindingExpression.UpdateSource();
                }
            }

            //检查验证规则的结果，将有错误的组件放入验证集合，放到最后一位用来指示是最后一个获得焦点的
            if (Validation.GetHasError(d) && (d as FrameworkElement).IsLoaded) //加入isloaded判断防止toolbarcontrol的save按钮不断变红
            {
                // Validation.GetHasError is read after the pushes, so it reflects the rules those
                // UpdateSource calls ran; the cast assumes d is a FrameworkElement. The list is
                // read from d itself, and a control with no list is skipped. Add does not check
                // for an existing entry, so setting true twice on a still-invalid control adds it
                // twice.
                List<DependencyObject> errorControlList = GetErrorControlList(d);
                if(errorControlList != null)
                    errorControlList.Add(d);
            }

            return basevalue;
        }

        #endregion

        #region ErrorControlList

        /// <summary>
        ///     ErrorControlList依存属性，用于缓存发生验证错误的组件
        /// </summary>
        public static readonly DependencyProperty ErrorControlListProperty =
            DependencyProperty.RegisterAttached("ErrorControlList", typeof(List<DependencyObject>),
                typeof(ValidateControlHelper), new UIPropertyMetadata(null, OnErrorControlListPropertyChanged));

        /// <summary>
        ///     获取ErrorControlList
        /// </summary>
        /// <param name="obj">要获取的依赖属性对象</param>
        /// <returns>ErrorControlList</returns>
        public static List<DependencyObject> GetErrorControlList(DependencyObject obj)
        {
            // The property is not registered as inherited, so each control must have the list set
            // on itself; controls given the same List instance share one collection.
            return (List<DependencyObject>) obj.GetValue(ErrorControlListProperty);
        }

        /// <summary>
        ///     设置ErrorControlList
        /// </summary>
        /// <param name="obj">要设置的依赖属性对象</param>
        /// <param name="value">ErrorControlList</param>
        public static void SetErrorControlList(DependencyObject obj, List<DependencyObject> value)
        {
            obj.SetValue(ErrorControlListProperty, value);
        }

        /// <summary>
        ///     ErrorControlList的值改变后的事件处理函数
        /// </summary>
        /// <param name="d">ErrorControlList属性所属的组件对象</param>
        /// <param name="e"></param>
        private static void OnErrorControlListPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            //在控件卸载的时候，将自己从验证集合里面删掉
            if (d is TextBoxEx)
            {
                // Only these five control types get the Unloaded hook. The handler is added on
                // every change of this property, including a change to null, so a control whose
                // list is set twice runs it twice per unload.
                if (d is TextBoxEx)
                {
                    (d as TextBoxEx).Unloaded += CheckExistInErrorControlList;
                }
            }
            else if (d is ComboBoxEx)
            {
                if (d is ComboBoxEx)
                {
                    (d as ComboBoxEx).Unloaded += CheckExistInErrorControlList;
                }
            }
            else if (d is AutoCompleteEmailTextBoxEx)
            {
                if (d is AutoCompleteEmailTextBoxEx)
                {
                    (d as AutoCompleteEmailTextBoxEx).Unloaded += CheckExistInErrorControlList;
                }
            }
            else if (d is DatePickerEx)
            {
                if (d is DatePickerEx)
                {
                    (d as DatePickerEx).Unloaded += CheckExistInErrorControlList;
                }
            }
            else if (d is GridAutoCompleteBox)
            {
                if (d is GridAutoCompleteBox)
                {
                    (d as GridAutoCompleteBox).Unloaded += CheckExistInErrorControlList;
                }
            }
        }

        /// <summary>
        ///     检查当前组件是否在ErrorControlList中，如果有则从ErrorControlList移除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CheckExistInErrorControlList(object sender, RoutedEventArgs e)
        {
            // The list is read from the unloading control's own property at unload time, so
            // whichever list is set then is the one cleaned.
            var currentControl = sender as DependencyObject;

            if (GetErrorControlList(currentControl) == null)
            {
                return;
            }

            if (GetErrorControlList(currentControl).Contains(currentControl))
            {
                // List.Remove takes out only the first matching entry per call.
                GetErrorControlList(currentControl).Remove(currentControl);
            }
        }

        #endregion

        /// <summary>
        ///     获取Binding
        /// </summary>
        /// <param name="control"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        private static BindingExpressionBase GetBindingExpression(FrameworkElement control,
            DependencyProperty property)
        {
            // FrameworkElement.GetBindingExpression returns only a plain Binding's expression, so
            // a null result triggers the MultiBinding lookup. If both are absent the method
            // returns null, which every caller checks before calling UpdateSource.
            BindingExpressionBase temp = control.GetBindingExpression(property);

            if (temp == null)
            {
                temp = BindingOperations.GetMultiBindingExpression(control, property);
            }

            return temp;
        }
    }
}
