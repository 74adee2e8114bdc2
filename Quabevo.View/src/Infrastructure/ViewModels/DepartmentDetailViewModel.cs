/*
 * Edit screen for a department record, built on ConfigDetailViewModel: a new record is created
 * locally, while an existing one is fetched from the server by id. Save sends a new or edit
 * request depending on the mode. For a new record, it stores the id the server returns before
 * closing.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Infrastructure;

using Caliburn.Micro;

namespace Quabevo.View.Infrastructure.ViewModels
{
	internal class DepartmentDetailViewModel : ConfigDetailViewModel<Department>, IDepartmentDetailViewModel
	{
		public override string ModuleName
		{
			get { return GetLanguageValue("Department"); }
		}

		/// <summary>
		/// Init loads the record by the mode the list set: a blank one, or the stored one by its id.
		/// </summary>
		public override void LoadNewInfo()
		{
		    SetCurrentInfo(true, 0);
		}

		public override void LoadModifyInfo()
		{
		    var info = _anotherInfo as Department;
		    // If the record passed from the list is not a Department, id 0 is requested.
		    SetCurrentInfo(false, info == null ? 0 : info.Id);
		}
        protected override void SetCurrentInfo(bool isNew, long id)
		{
			if (isNew)
			{
				CurrentInfo = new Department();
			}
			else
			{
				// CurrentInfo is set only when the detail response arrives.
				this.QuabevoRequest(() => QuabevoDepartmentRequestInfo.GetDetail(id), x =>
				{
					CurrentInfo = x.SaftyGetProperty((QuabevoDepartmentDetailResponse ar) => ar.Info);
				});
			}
		}

		public override void Save()
		{
			this.QuabevoRequest(() =>
			{
				if (DetailViewModelMode == DetailViewModelMode.New)
				{
					return QuabevoDepartmentRequestInfo.SaveNew(CurrentInfo);
				}
				else if (DetailViewModelMode == DetailViewModelMode.Modify)
				{
					return QuabevoDepartmentRequestInfo.SaveEdit(CurrentInfo);
				}
				return null;
			}, x =>
			{
                _savedSuccess = true;
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    // The server returns the new id as Result, which is converted to long and
                    // written back, so the saved record carries its id when the screen closes.
                    CurrentInfo.Id = x.SaftyGetProperty((QuabevoDataResultResponse ar) => ar.Result.SafelyConvertTo<long>());
				}
				TryClose();
			}, ScreenViewModelExtension.RequestErrorType.Default);
		}
	}
}
