/*
 * Edits a single Project in a detail screen. SetCurrentInfo either makes a blank Project for a new
 * entry or fetches an existing one by id. Save sends CurrentInfo as a new or an edited record
 * depending on DetailViewModelMode. On success it sets _savedSuccess, writes back the id returned
 * for a new record, and then calls TryClose.
 */
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Infrastructure.ProjectManage;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class ProjectDetailViewModel : ConfigDetailViewModel<Project>, IProjectDetailViewModel
    {
        public override string ModuleName
        {
            get
            {
                return GetLanguageValue("Project");
            }
        }

        protected override void SetCurrentInfo(bool isNew, long id)
        {
            if (isNew)
            {
                CurrentInfo = new Project();
            }
            else
            {
                // The existing project arrives in the request callback, so CurrentInfo keeps its
                // earlier value until the response comes back.
                this.QuabevoRequest(() => QuabevoProjectRequestInfo.GetDetail(id), x =>
                {
                    CurrentInfo = x.SaftyGetProperty<Project, QuabevoProjectDetailResponse>(ar => ar.Info);
                });
            }
        }
      
        /// <summary>
        /// CurrentInfo must already hold a Project, set by SetCurrentInfo, before this is called.
        /// </summary>
        public void SetName(string name)
        {
            CurrentInfo.ProjectName = name;
        }
        protected override void OnBeforeValidate()
        {

        }

        public override void Save()
        {
            this.QuabevoRequest(() =>
            {
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    return QuabevoProjectRequestInfo.SaveNew(CurrentInfo);
                }
                else if (DetailViewModelMode == DetailViewModelMode.Modify)
                {
                    return QuabevoProjectRequestInfo.SaveEdit(CurrentInfo);
                }

                // For any mode other than New or Modify the request delegate returns null instead
                // of a save call.
                return null;
            }, x =>
            {
                _savedSuccess = true;
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    // Only a new record takes its Id from the response's Result, converted to
                    // long; in Modify the existing Id is kept.
                    CurrentInfo.Id = x.SaftyGetProperty<long, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<long>());
                }
                // The Id is written before TryClose so the record already carries it when the
                // screen closes.
                TryClose();
            }, ScreenViewModelExtension.RequestErrorType.Default);
        }
    }
}
