/*
 * Edit form for one Employee, used both to create and to modify. Init keeps the passed object
 * before handing it to the base, and LoadNewInfo and LoadModifyInfo both go through
 * SetCurrentInfo, which first fetches the department list for DempartmentParams and only then sets
 * CurrentInfo, either as a blank Employee or as the stored record fetched by id. Save sends
 * SaveNew or SaveEdit by DetailViewModelMode, marks _savedSuccess, copies a new id back and closes
 * the screen.
 */
using System.Collections.Generic;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Infrastructure;

namespace Quabevo.View.Infrastructure.ViewModels
{
    internal sealed class EmployeeDetailViewModel : ConfigDetailViewModel<Employee>, IEmployeeDetailViewModel
    {
        private Employee _tempObj;
        /// <summary>
        /// Department choices for the form, replaced on each SetCurrentInfo.
        /// </summary>
        private IList<Department> _dempartmentParams;

        public override string ModuleName
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("Employee");
            }
        }

        public override void Init(object obj, System.Action<object> action)
        {
            // Kept before base.Init, which loads the new record from it.
            _tempObj = obj as Employee;
            base.Init(obj, action);
        }

        /// <summary>
        /// Init loads the record by the mode the list set: a blank one, or the stored one by its id.
        /// </summary>
        public override void LoadNewInfo()
        {
            // The id 0 is not used when isNew is true.
            SetCurrentInfo(true, 0);
        }

        public override void LoadModifyInfo()
        {
            var info = _anotherInfo as Employee;
            // _anotherInfo comes from the base; when it is not an Employee the id falls back to 0.
            SetCurrentInfo(false, info == null ? 0 : info.Id);
        }


        protected override void SetCurrentInfo(bool isNew, long id)
        {
            // CurrentInfo is assigned only inside this department completion, so the department
            // list is set before any record is.
            this.QuabevoRequest(QuabevoDepartmentRequestInfo.GetList,
                             x1 =>
                             {
                                 x1.SaftyInvoke<QuabevoDepartmentListResponse>(quabevoResponse =>
                                 {
                                     DempartmentParams = new System.Collections.ObjectModel.ObservableCollection<Department>(quabevoResponse.Infos);

                                     if (isNew)
                                     {
                                         CurrentInfo = new Employee();

                                         // Only Department is carried over from the passed object:
                                         // an Employee with Department "Sales" opens a blank form
                                         // with "Sales" preset, while a null or empty one leaves
                                         // the default.
                                         if (_tempObj != null && !string.IsNullOrEmpty(_tempObj.Department))
                                             CurrentInfo.Department = _tempObj.Department;
                                     }
                                     else
                                         this.QuabevoRequest(() =>
                                                             QuabevoEmployeeRequestInfo.GetDetail(id),
                                                             x2 =>
                                                             {
                                                                 CurrentInfo = x2.SaftyGetProperty<Employee, QuabevoEmployeeDetailResponse>(ar => ar.Info);
                                                             });
                                 });
                             });
        }

        public IList<Department> DempartmentParams
        {
            get { return _dempartmentParams; }
            set
            {
                _dempartmentParams = value;
                // Raises the change so a bound list picks up the new departments.
                NotifyOfPropertyChange(() => DempartmentParams);
            }
        }

        public override void Save()
        {
            this.QuabevoRequest(() =>
                             {
                                 // The mode is read inside the fetch delegate; in any mode other
                                 // than New or Modify no request object is returned.
                                 if (DetailViewModelMode == DetailViewModelMode.New)
                                 {
                                     return QuabevoEmployeeRequestInfo.SaveNew(CurrentInfo);
                                 }

                                 if (DetailViewModelMode == DetailViewModelMode.Modify)
                                 {
                                     return QuabevoEmployeeRequestInfo.SaveEdit(CurrentInfo);
                                 }

                                 return null;
                             },
                             x =>
                             {
                                 _savedSuccess = true;

                                 if (DetailViewModelMode == DetailViewModelMode.New)
                                 {
                                     // Only a new record takes its id from the response Result,
                                     // converted to long, so CurrentInfo carries the id the save
                                     // produced.
                                     CurrentInfo.Id = x.SaftyGetProperty<long, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<long>());
                                 }

                                 TryClose();
                             },
                             ScreenViewModelExtension.RequestErrorType.Default);
        }
    }
}
