/*
 * Shared web page contract exposing its WPF WebBrowser and a callback to run after loading
 * completes.
 */
using System;
using System.Windows.Controls;

namespace Quabevo.View.Interface.Common
{
    public interface ICommonWebViewModel
    {
        WebBrowser webBrowser { get; set; }

        /// <summary>
        /// 设置客户端加载完成后的动作，比如PC端的OAuth需要在加载完后自动提交表单
        /// </summary>
        /// <param name="action"></param>
        void SetLoadedAction(Action action);
    }
}
