/*
 * Declares a list manager view model contract that reacts to filter selection changes, opens a
 * report shop view by key, and sets the collection type. Its type and callback parameters are
 * optional.
 */
using System;
using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Report.ViewModels
{
    public interface IReportShopListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// Takes WPF RoutedPropertyChangedEventArgs&lt;object&gt;. The null default lets callers
        /// invoke it without event data.
        /// </summary>
        void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null);

        /// <summary>
        /// 根据报表码打开进销存看板
        /// </summary>
        /// <param name="afterAction">打开界面完成之后执行的函数</param>
        void OpenReportShop(string key, string type = "",Action afterAction=null);

        /// <summary>
        /// 设置报表集合的类型
        /// </summary>
        void SetcollectionType(string collectionType);
    }
}
