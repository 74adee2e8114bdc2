/*
 * Lets the user pick a project from a read-only list, search it by name or number, and add a new
 * project inline. New activates a ProjectDetail screen and shows its title. On completion the
 * callback restores the selection title and, if a Project comes back, adds it, clears the filter,
 * selects it and confirms the selection. ChangeActiveItem keeps IsDisplayNewView in step with
 * whether a child item is active.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Infrastructure.ProjectManage;
using Caliburn.Micro;
using System.ComponentModel;
using System.Windows.Input;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using System.Windows;
using Quabevo.Core.ViewModelComponent;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class ProjectSelectionListManagerViewModel : ReadOnlyListManagerViewModel<Project>, IProjectSelectionListManagerViewModel
    {
       
        public ProjectSelectionListManagerViewModel()
        {
            DisplayName = GetLanguageValue("PleaseSelectProject");
        }

        private bool _isDisplayNewView;
        public bool IsDisplayNewView
        {
            get
            {
                return _isDisplayNewView;
            }
            set
            {
                _isDisplayNewView = value;
                // Change notification is raised on every set, even when the value is unchanged.
                this.NotifyOfPropertyChange(() => IsDisplayNewView);
            }
        }

        private bool _isFilterInfos;

        public override void FilterInfos(KeyEventArgs e = null)
        {
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }
            // Re-entry guard: a call made while a filter pass is running returns without doing
            // anything.
            if (_isFilterInfos)
            {
                return;
            }
            _isFilterInfos = true;

            if (string.IsNullOrEmpty(SearchString))
            {
                InfoCollectionViewFilter(p => true);
            }
            else
            {
                // A search of "P01" keeps non-null projects whose ProjectName or ProjectNo
                // CompareContains "P01".
                InfoCollectionViewFilter(p =>
                    p.SaftyGetProperty<bool, Project>(info => info != null && (info.ProjectName.CompareContains(SearchString) || info.ProjectNo.CompareContains(SearchString))));
            }

            base.FilterInfos(e);
            _isFilterInfos = false;
        }

        public override void New()
        {
            var detail = ClassFactory.GetInstance<IProjectDetailViewModel>();
            detail.DetailViewModelMode = DetailViewModelMode.New;
            detail.Init(null, x=>
            {
                // The title is restored before the type check, so it resets even when no Project
                // comes back.
                DisplayName = GetLanguageValue("PleaseSelectProject");

                var newProject = x as Project;
                if (newProject == null)
                {
                    return;
                }

                Infos.Add(newProject);
                // The filter is cleared so the current search cannot hide the new project, and
                // Refresh runs before MoveCurrentTo so the view already contains it when
                // ConfirmSelected acts on the current item.
                InfoCollectionViewFilter(null);
                InfoCollectionView.Refresh();
                InfoCollectionView.MoveCurrentTo(newProject);

                ConfirmSelected();
            });
            // While the detail is active the screen shows the detail's own title.
            DisplayName = detail.DisplayName;
            this.ActivateItem(detail);
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);

            // True when an item is activated and false when the new item is null, so the
            // new-project view shows only while a child screen is active.
            IsDisplayNewView = !(newItem == null);
        }
    }
}
