/*
 * Routes view models into the shell: each Show method resolves a view model through ClassFactory
 * when given a type, places its ContainerViewModel in the shell with ShowScreenInMe, then places
 * the screen in that container. All methods share static state: the lazily resolved shell, a
 * window manager resolved once, the ContainerManagerList registry and TargetModel. ShowDetail and
 * ShowScreen(IScreenViewModel) read ActionMessage.TargetModel after the screen is shown and use it
 * to set the container that back navigation returns to through SetPrevioseModel. The dialog
 * methods blur the main window and its chain of modal windows before showing, and remove the blur
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Report.ViewModels;
using Caliburn.Micro;

namespace Quabevo.Shell.Interface.ViewModels
{
    public static class ViewManager
    {
        /// <summary>
        /// Cached shell; filled on first read of ShellViewModel and kept for the rest of the
        /// process.
        /// </summary>
        static IShellViewModel _shellViewModel;
        public static IShellViewModel ShellViewModel
        {
            get { return _shellViewModel ?? (_shellViewModel = ClassFactory.GetInstance<IShellViewModel>()); }
        }
        /// <summary>
        /// Reading this resolves the shell if needed and returns the shell's own list, so changes
        /// made through it are changes to the shell's list.
        /// </summary>
        public static IList<IScreenViewModel> ScreenViewModels { get { return ShellViewModel.ScreenViewModels; } }

        /// <summary>
        /// Registry of containers filled by AddContainer and walked by ClearCacheContainer and
        /// ClearDetail; it is public and mutable, so other code can also add to or remove from it.
        /// </summary>
        public static IList<IContainerManagerViewModel> ContainerManagerList = new List<IContainerManagerViewModel>();
        /// <summary>
        /// Resolved in the static constructor, so an IWindowManager registration must exist before
        /// any member of ViewManager is first used.
        /// </summary>
        static readonly IWindowManager windowManager;
        /// <summary>
        /// Gates ClearCacheContainer; while false, no container's back target or home flag is
        /// reset.
        /// </summary>
        public static bool IsClearCache = true;       //首页直接点击报表锁定，显示而不弹窗

        /// <summary>
        /// Source of the current navigation, written by ShowDetail, AddInnerReportReturn and
        /// RegisterReportContainer.
        /// </summary>
        public static object TargetModel;

        static ViewManager()
        {
            windowManager = ClassFactory.GetInstance<IWindowManager>();
        }

        /// <summary>
        /// Forwards to the shell's Loading with the caller's message; func is the work and the two
        /// actions are the shell's success and failure callbacks.
        /// </summary>
        public static void ShowLoading(string msg, Func<bool> func, Action actionCompleted = null, Action<Exception> actionNoCompleted = null)
        {
            ShellViewModel.Loading(msg, func, actionCompleted, actionNoCompleted);
        }

        public static void ShowLoading(Func<bool> func, Action actionCompleted = null, Action<Exception> actionNoCompleted = null)
        {
            // Same as the overload above, with the message read from the language resources under
            // the key Loading.
            ShellViewModel.Loading(Quabevo.Core.WPF.Common.LanguageEx.LanguageReader.GetValue("Loading"), func, actionCompleted, actionNoCompleted);
        }

        /// <summary> 通过泛型查找详细界面模型 </summary>
        /// <typeparam name="T">详细界面模型类型</typeparam>
        /// <param name="detailViewModelMode"></param>
        /// <param name="obj">编辑信息</param>
        /// <returns></returns>
        public static IDetailViewModel GetViewModel<T>(DetailViewModelMode detailViewModelMode, object obj) where T : IDetailViewModel
        {
            IDetailViewModel result = null;

            // The loop does not stop at a match, so when several screens match the last one in
            // ScreenViewModels is returned; for example two T screens both in New mode with New
            // requested gives the second. No match leaves null.
            foreach (var item in ScreenViewModels)
            {
                // Matches any T in New mode when New is requested, or same mode with the same
                // edited object; a null obj matches any instance in that mode. Non-T items make
                // the property read false.
                var value = item.SaftyGetProperty<bool, T>(x => x.DetailViewModelMode == DetailViewModelMode.New && detailViewModelMode == DetailViewModelMode.New
                                                                    || x.DetailViewModelMode == detailViewModelMode && (obj == null || obj.Equals(x.GetCurrentInfo())));
                if (value)
                {
                    result = (IDetailViewModel)item;
                }
            }
            return result;
        }

        public static void AddContainer<T>(T Container) where T : IContainerManagerViewModel
        {
            // Keeps each container at most once, so repeated registration on every display does
            // not grow the list.
            if (!ContainerManagerList.Contains(Container))
            {
                ContainerManagerList.Add(Container);
            }
        }

        public static void ClearCacheContainer()
        {
            if (IsClearCache)
            {
                // Index loop over the registry; each container loses its back target, and report
                // containers also lose the flag that marks a detail opened from the home page.
                for (int i = 0; i < ContainerManagerList.Count; i++)
                {
                    IContainerManagerViewModel containerManagerViewModel = ContainerManagerList[i];

                    //重置InnerReport锁定禁用
                    if (containerManagerViewModel is IContainerReportManagerViewModel)
                    {
                        (containerManagerViewModel as IContainerReportManagerViewModel).DetailViewFromHome = false;
                    }

                    containerManagerViewModel.SetPrevioseModel(null);
                }
            }
        }

        /// <summary>
        /// 清空详细界面
        /// </summary>
        public static void ClearDetail()
        {
            foreach (IContainerManagerViewModel containerManager in ContainerManagerList)
            {
                // Only the active item of each container is considered; screens behind it are not
                // closed.
                var activeItem = containerManager.GetActiveItem();
                if (activeItem != null)
                {
                    // The close is requested through SaftyInvoke typed to IDetailViewModel, and
                    // TryClose lets the detail view model decide whether it actually closes.
                    activeItem.SaftyInvoke<IDetailViewModel>(detailViewModel => detailViewModel.TryClose());
                }
            }
        }

        /// <summary>
        /// 显示可选择界面
        /// </summary>
        public static void ShowScreen<T>() where T : IScreenViewModel
        {
            // The container is handed to the shell before the screen is handed to the container;
            // unlike ShowScreen(IScreenViewModel), no back target is recorded here.
            T screen = ClassFactory.GetInstance<T>();
            IContainerManagerViewModel screenContainerViewModel = screen.ContainerViewModel;

            ShellViewModel.ShowScreenInMe(screenContainerViewModel);
            screenContainerViewModel.ShowScreenInMe(screen);
        }

        /// <summary>
        /// 显示容器界面
        /// </summary>
        public static void ShowContainer<T>() where T : IContainerManagerViewModel
        {
            T container = ClassFactory.GetInstance<T>();
            // Only the container is placed; it keeps whatever screen it already holds.
            ShellViewModel.ShowScreenInMe(container);
        }

        /// <summary>
        /// 显示只读详细界面
        /// </summary>
        public static void ShowReadDetail<T>(object obj = null) where T : IReadDetailViewModel
        {
            T detailViewModel = ClassFactory.GetInstance<T>();
            // ReadOnly is set before InitRead so initialisation sees the mode; no back target is
            // recorded for read-only details opened this way.
            detailViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
            detailViewModel.InitRead(obj);
            IContainerManagerViewModel detailVMContainerViewModel = detailViewModel.ContainerViewModel;

            ShellViewModel.ShowScreenInMe(detailVMContainerViewModel);
            detailVMContainerViewModel.ShowScreenInMe(detailViewModel);
        }

        /// <summary>
        /// 显示详细界面
        /// </summary>
        /// <typeparam name="T">详细界面类型</typeparam>
        /// <param name="mode">详细界面类型</param>
        /// <param name="obj">编辑信息</param>
        /// <param name="action">关闭前事件触发</param>
        public static void ShowDetail<T>(DetailViewModelMode mode, object obj = null, Action<object> action = null)
            where T : IDetailViewModel
        {
            T detailViewModel = ClassFactory.GetInstance<T>();
            ShowDetail(detailViewModel, mode, obj, action);
        }

        /// <summary>
        /// 显示详细界面
        /// </summary>
        /// <param name="detailViewModel">详细界面</param>
        /// <param name="mode">详细界面类型</param>
        /// <param name="obj">编辑信息</param>
        /// <param name="action">关闭前事件触发</param>
        public static void ShowDetail(IDetailViewModel detailViewModel, DetailViewModelMode mode, object obj = null, Action<object> action = null)
        {
            // Mode is set before Init so Init can branch on New, ReadOnly and the other modes.
            detailViewModel.DetailViewModelMode = mode;
            // Mode is already set above, and Init receives the edited object and the before-close
            // action.
            detailViewModel.Init(obj, action);
            IContainerManagerViewModel detailVMContainerViewModel = detailViewModel.ContainerViewModel;

            ShellViewModel.ShowScreenInMe(detailVMContainerViewModel);
            detailVMContainerViewModel.ShowScreenInMe(detailViewModel);

            //InnerReport
            //  先加入界面里所有表格视图的Container，进行后退等操作时先从详细界面表格开始
            if (AddInnerReportReturn())
            {
                return;
            }

            // When the action came from the shell itself or from the message center list, the home
            // view model is treated as the source, so back returns to the home page.
            if (ActionMessage.TargetModel is IShellViewModel || ActionMessage.TargetModel is IMessageCenterListManagerViewModel)
            {
                TargetModel = ClassFactory.GetInstance<IHomeViewModel>();
            }
            else
            {
                TargetModel = ActionMessage.TargetModel;
            }

            IContainerManagerViewModel reportWindowContainerManagerViewModel;

            // Only a ScreenViewModel source with a container affects back navigation; any other
            // source leaves the detail's previous model and IsNotBackPrev as they were.
            if (TargetModel is ScreenViewModel)
            {
                reportWindowContainerManagerViewModel = (TargetModel as ScreenViewModel).ContainerViewModel;

                if (reportWindowContainerManagerViewModel != null)
                {
                    // Coming from another container, back returns there. Within the same
                    // container, a ReadOnly-mode detail is flagged not to go back, and the edit
                    // modes are not.
                    if (reportWindowContainerManagerViewModel != detailViewModel.ContainerViewModel)
                    {
                        detailViewModel.ContainerViewModel.SetPrevioseModel(reportWindowContainerManagerViewModel);
                        detailViewModel.IsNotBackPrev = false;
                    }
                    else
                    {
                        if (mode == DetailViewModelMode.ReadOnly)
                        {
                            detailViewModel.IsNotBackPrev = true;
                        }
                        else
                        {
                            detailViewModel.IsNotBackPrev = false;
                        }
                    }
                }
            }
        }

        /// <summary> 添加重置内部嵌套报表返回界面 </summary>
        static bool AddInnerReportReturn()
        {
            //Home页表格到详细界面
            if (ActionMessage.TargetModel is IReportHelper)
            {
                // Marks the shared report container as showing a detail opened from the home page;
                // ClearCacheContainer clears this flag again.
                ClassFactory.GetInstance<IContainerReportManagerViewModel>().DetailViewFromHome = true;
                TargetModel = ActionMessage.TargetModel;
                return true;
            }
            //Home页滑动到一月和本月（一月和本月表格的字段没有链接功能）
            if (ActionMessage.TargetModel is IReportShopListManagerViewModel)
            {
                ClassFactory.GetInstance<IContainerReportManagerViewModel>().DetailViewFromHome = false;
                TargetModel = ActionMessage.TargetModel;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 显示列表界面
        /// </summary>
        /// <typeparam name="T">列表界面类型</typeparam>
        public static void ShowList<T>() where T : IListManagerViewModel
        {
            T screen = ClassFactory.GetInstance<T>();
            IContainerManagerViewModel screenContainerViewModel = screen.ContainerViewModel;
            // The shell is not called here; the screen is placed only in its container.
            screenContainerViewModel.ShowScreenInMe(screen);
        }

        /// <summary>
        /// 显示列表界面
        /// </summary>
        /// <param name="screen">列表界面</param>
        public static void ShowList(IListManagerViewModel screen)
        {
            IContainerManagerViewModel screenContainerViewModel = screen.ContainerViewModel;
            screenContainerViewModel.ShowScreenInMe(screen);
        }

        /// <summary>
        /// 显示详细界面
        /// </summary>
        /// <typeparam name="T">详细界面类型</typeparam>
        /// <param name="mode">详细界面类型</param>
        /// <param name="obj">编辑信息</param>
        /// <param name="action">关闭前事件触发</param>
        public static bool? ShowDetailDialog<T>(DetailViewModelMode mode, object obj = null, Action<object> action = null)
            where T : IDetailViewModel
        {
            T detailViewModel = ClassFactory.GetInstance<T>();
            // Resolves a fresh instance and defers to the instance overload, returning the dialog
            // result from the window manager.
            return ShowDetailDialog(detailViewModel, mode, obj, action);
        }

        /// <summary>
        /// 显示详细界面
        /// </summary>
        /// <param name="conductor">详细界面</param>
        /// <param name="mode">详细界面类型</param>
        /// <param name="obj">编辑信息</param>
        /// <param name="action">关闭前事件触发</param>
        public static bool? ShowDetailDialog(IDetailViewModel conductor, DetailViewModelMode mode, object obj = null, Action<object> action = null)
        {
            // Blur is applied before the try block, so an exception here leaves nothing to reset;
            // from Init onward the finally block always removes the blur.
            ApplyBlurEffect();

            try
            {
                conductor.DetailViewModelMode = mode;
                conductor.Init(obj, action);
                // Blocks until the dialog closes; the nullable result is the dialog's result from
                // the window manager.
                return windowManager.ShowDialog(conductor);
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged; the catch only exists alongside the
                // finally block.
                throw;
            }
            finally
            {
                ResetWindowEffect();
            }
        }

        /// <summary> 应用模糊效果 </summary>
        public static void ApplyBlurEffect()
        {
            var mainWindow = System.Windows.Application.Current.MainWindow;

            // An effect already present on the main window is kept, and in that case IsShowBlur is
            // not set again.
            if (mainWindow.Effect == null)
            {
                // Tells the shell blur is active before the effect is applied; ResetWindowEffect
                // clears it together with the main window effect.
                ShellViewModel.IsShowBlur = true;

                var myBlurEffect = new System.Windows.Media.Effects.BlurEffect()
                {
                    KernelType = System.Windows.Media.Effects.KernelType.Gaussian,
                    Radius = 3.0,
                    RenderingBias = System.Windows.Media.Effects.RenderingBias.Performance
                };
                mainWindow.Effect = myBlurEffect;
            }

            //  显示主窗口有模式子对话框，给模式子对话框应用模糊效果
            var modalChildWindow = GetModalChildWindow(mainWindow);
            if (modalChildWindow != null)
            {
                ApplyBlurEffect(modalChildWindow);
            }
        }

        /// <summary> 应用模糊效果 </summary>
        /// <param name="window">需要应用模糊效果的对话框窗口</param>
        public static void ApplyBlurEffect(System.Windows.Window window)
        {
            // Same Gaussian blur of radius 3 as the main window, applied only when the window has
            // no effect yet.
            if (window.Effect == null)
            {
                var myBlurEffect = new System.Windows.Media.Effects.BlurEffect()
                {
                    KernelType = System.Windows.Media.Effects.KernelType.Gaussian,
                    Radius = 3.0,
                    RenderingBias = System.Windows.Media.Effects.RenderingBias.Performance
                };
                window.Effect = myBlurEffect;
            }

            // Recursion continues until a window with no modal owned window is reached.
            var modalChildWindow = GetModalChildWindow(window);
            if (modalChildWindow != null)
            {
                ApplyBlurEffect(modalChildWindow);
            }
        }

        /// <summary> 得到指定窗口下的模式对话框 </summary>
        /// <param name="sourceWindow">指定窗口</param>
        /// <returns>模式对话框</returns>
        static System.Windows.Window GetModalChildWindow(System.Windows.Window sourceWindow)
        {
            if (sourceWindow == null)
                return null;

            // OwnedWindows is read as a plain IEnumerable so LINQ Cast can turn its items into
            // Window objects.
            var ownedWindows = sourceWindow.OwnedWindows as System.Collections.IEnumerable;

            // Picks the first owned window that reports IsModal; returns null when none is modal,
            // so callers stop recursing.
            return ownedWindows.Cast<System.Windows.Window>()
                                    .FirstOrDefault(ownedWindow => ownedWindow.IsModal());
        }

        /// <summary> 重置窗口效果 </summary>
        public static void ResetWindowEffect()
        {
            //showdialog  对话框跳转时会->模糊 ->取消模糊->模糊
            if (System.Windows.Application.Current == null)
                return;

            // Reset walks to the deepest modal window and clears only that one, since the dialog
            // that just closed no longer appears in the chain.
            var mainWindow = System.Windows.Application.Current.MainWindow;

            // Example: main window with modal A, and dialog B opened from A then closed. Main
            // still owns modal A and A has no modal child, so only A's blur is removed and main
            // stays blurred under A.
            var modalChildWindow = GetModalChildWindow(mainWindow);
            if (modalChildWindow != null)
            {
                ResetWindowEffect(modalChildWindow);
            }

            else if (mainWindow != null)
            {
                // The main window is cleared only when it has no modal child, which is the case
                // once the last dialog over it has closed.
                if (mainWindow.Effect != null)
                {
                    ShellViewModel.IsShowBlur = false;
                    mainWindow.Effect = null;
                }
            }
        }

        /// <summary> 重置指定窗口效果 </summary>
        /// <param name="window">指定的窗口</param>
        public static void ResetWindowEffect(System.Windows.Window window)
        {
            // Recursive counterpart of the reset above; only the window at the end of the modal
            // chain loses its effect.
            var modalChildWindow = GetModalChildWindow(window);
            if (modalChildWindow != null)
            {
                ResetWindowEffect(modalChildWindow);
            }
            else if (window.Effect != null)
            {
                window.Effect = null;
            }
        }

        /// <summary>
        /// 显示对话框
        /// </summary>
        /// <typeparam name="T">视图模型类型</typeparam>
        /// <returns></returns>
        public static bool? ShowDialog<T>() where T : IViewModel
        {
            var mainWindow = System.Windows.Application.Current.MainWindow;

            try
            {
                // Unlike ShowDetailDialog, blur and resolution both run inside the try, so the
                // finally block removes the blur even if resolving T throws.
                ApplyBlurEffect();

                T dialog = ClassFactory.GetInstance<T>();
                return windowManager.ShowDialog(dialog);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                ResetWindowEffect();
            }
        }

        public static bool? ShowDialog(IViewModel viewModel, object context = null,
            IDictionary<string, object> settings = null)
        {
            try
            {
                ApplyBlurEffect();
                // context and settings are passed through unchanged to the window manager's
                // ShowDialog.
                return windowManager.ShowDialog(viewModel, context, settings);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                ResetWindowEffect();
            }
        }

        public static IScreenViewModel ShowScreen(IScreenViewModel screenViewModel)
        {
            IContainerManagerViewModel screenViewModelContainerViewModel = screenViewModel.ContainerViewModel;
            // With no container nothing is shown and nothing is recorded, but the screen is still
            // returned to the caller.
            if (screenViewModelContainerViewModel != null)
            {
                ShellViewModel.ShowScreenInMe(screenViewModelContainerViewModel);
                screenViewModelContainerViewModel.ShowScreenInMe(screenViewModel);

                // Runs after the screen is displayed so the report container's back target
                // reflects the action that opened it.
                RegisterReportContainer();
            }
            return screenViewModel;
        }

        public static void RegisterReportContainer()
        {
            // Records the current action's source and derives from it where the shared report
            // container returns on back.
            TargetModel = ActionMessage.TargetModel;

            IContainerManagerViewModel siveralScreenViewModel;

            // From the shell, the report container returns to the home container.
            if (TargetModel is IShellViewModel)
            {
                siveralScreenViewModel = ClassFactory.GetInstance<IContainerHomeManagerViewModel>();
                ClassFactory.GetInstance<IContainerReportManagerViewModel>().SetPrevioseModel(siveralScreenViewModel);
            }
            else
            {
                siveralScreenViewModel = TargetModel is ScreenViewModel ? (TargetModel as ScreenViewModel).ContainerViewModel : null;

                if (siveralScreenViewModel != null)
                {
                    // Report and report-shop containers are never set as the report container's
                    // back target, so reports opened from inside reports keep their earlier back
                    // target.
                    if (!(siveralScreenViewModel is IContainerReportManagerViewModel) && !(siveralScreenViewModel is IContainerReportShopManagerViewModel))
                        ClassFactory.GetInstance<IContainerReportManagerViewModel>().SetPrevioseModel(siveralScreenViewModel);
                }
                else
                {
                    // Here siveralScreenViewModel is null, so only the IViewModel test decides,
                    // and the back target becomes that view model's ContainerViewModel.
                    if (TargetModel is IViewModel && !(siveralScreenViewModel is IContainerReportManagerViewModel) && !(siveralScreenViewModel is IContainerReportShopManagerViewModel))
                        ClassFactory.GetInstance<IContainerReportManagerViewModel>().SetPrevioseModel((TargetModel as IViewModel).ContainerViewModel);
                }

            }
        }
    }
}
