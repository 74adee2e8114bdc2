using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.Core.ViewModelComponent.ViewModels
{
    /// <summary>
    /// Base for a detail screen over one record of type T. Init keeps the object handed in as
    /// AnotherInfo and loads CurrentInfo by DetailViewModelMode: New calls LoadNewInfo (the handed-in
    /// record, when it is a T, is the one edited), Modify calls LoadModifyInfo (the handed-in record,
    /// or the CurrentInfo set before Init), ReadOnly calls LoadReadOnlyInfo; Modify and ReadOnly then
    /// call LoadRelativeEntity, which fetches the record's lines. A dialog opened with Init alone
    /// (no mode set) is New for no record or an unsaved one (Id 0) and Modify for a stored record.
    /// Save runs the subclass's save (its Save override or OnSave) and marks the record saved; on
    /// close the callback given to Init receives CurrentInfo when it was saved, otherwise null.
    /// </summary>
    public abstract class DetailViewModel<T> : DetailViewModelBase, IDetailViewModel
        where T : Entity
    {
        protected T _currentInfo;

        protected object _anotherInfo;

        protected bool _savedSuccess;

        protected string _newDiaplayName;

        protected string _modifyDiaplayName;

        protected string _readDiaplayName;

        protected ICollectionView _infoCollectionView;

        public DetailViewModelMode DetailViewModelMode { get; set; }

        public bool IsNotBackPrev { get; set; }

        public Action<object> ActionWhenTryClose { get; set; }

        /// <summary>
        /// 当前编辑的记录
        /// </summary>
        public virtual T CurrentInfo
        {
            get { return _currentInfo; }
            set
            {
                _currentInfo = value;
                NotifyOfPropertyChange(() => CurrentInfo);
            }
        }

        /// <summary>
        /// The object handed to Init or InitRead (a record, or data to build a new one from).
        /// </summary>
        public object AnotherInfo
        {
            get { return _anotherInfo; }
            set { _anotherInfo = value; }
        }

        /// <summary>
        /// The list view the read screen moves through.
        /// </summary>
        public ICollectionView InfoCollectionView
        {
            get { return _infoCollectionView; }
            set
            {
                _infoCollectionView = value;
                NotifyOfPropertyChange(() => InfoCollectionView);
            }
        }

        public virtual string InfoNo
        {
            get { return null; }
        }

        private bool _canSave = true;

        public virtual bool CanSave
        {
            get { return _canSave; }
            set
            {
                _canSave = value;
                NotifyOfPropertyChange(() => CanSave);
            }
        }

        /// <summary>
        /// Whether the detail section has anything to show; the screens with detail fields override it.
        /// </summary>
        protected virtual bool IsDetailInfoHasValue()
        {
            return false;
        }

        public object GetCurrentInfo()
        {
            return CurrentInfo;
        }

        public virtual void Init(object info, Action<object> actionWhenTryClose)
        {
            _anotherInfo = info;
            ActionWhenTryClose = actionWhenTryClose;
            _savedSuccess = false;
            if (DetailViewModelMode == 0)
            {
                var record = info as T;
                DetailViewModelMode = record != null && record.Id != 0 ? DetailViewModelMode.Modify : DetailViewModelMode.New;
            }
            switch (DetailViewModelMode)
            {
                case DetailViewModelMode.New:
                    LoadNewInfo();
                    DisplayName = _newDiaplayName ?? DisplayName;
                    break;
                case DetailViewModelMode.Modify:
                    LoadModifyInfo();
                    DisplayName = _modifyDiaplayName ?? DisplayName;
                    break;
                case DetailViewModelMode.ReadOnly:
                    LoadReadOnlyInfo(info);
                    DisplayName = _readDiaplayName ?? DisplayName;
                    break;
            }
            NotifyCurrentChanged();
        }

        public virtual void InitRead(object obj)
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
            Init(obj, ActionWhenTryClose);
        }

        /// <summary>
        /// A handed-in record not stored yet is the one edited; a stored one is the source the screen
        /// copies into its own new record (the read screens' Copy), so it is left as it is.
        /// </summary>
        public virtual void LoadNewInfo()
        {
            var record = _anotherInfo as T;
            if (record != null && record.Id == 0)
                _currentInfo = record;
        }

        public virtual void LoadModifyInfo()
        {
            if (_anotherInfo is T)
                CurrentInfo = (T)_anotherInfo;
            if (_currentInfo != null)
                LoadRelativeEntity(_currentInfo);
        }

        public virtual void LoadReadOnlyInfo(object info)
        {
            CurrentInfo = info as T;
            if (_currentInfo != null)
                LoadRelativeEntity(_currentInfo);
        }

        public virtual void NotifyCurrentChanged()
        {
            NotifyOfPropertyChange(() => CurrentInfo);
        }

        /// <summary>
        /// Replaces CurrentInfo with a copy marked IsCopy, for the new-record screen that follows.
        /// </summary>
        public virtual void Copy()
        {
            if (_currentInfo == null)
                return;
            var copy = (T)_currentInfo.Copy();
            copy.IsCopy = true;
            _currentInfo = copy;
        }

        public virtual void BackListManager()
        {
            TryClose();
        }

        public virtual void RefreshData()
        {
            NotifyCurrentChanged();
        }

        /// <summary>
        /// Loads the record's related entities; the base has none, so requestCompleted runs at once.
        /// </summary>
        public virtual void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            if (requestCompleted != null)
                requestCompleted();
        }

        /// <summary>
        /// Reached from Save: a subclass that saves in its Save override calls base.Save() once its
        /// record is written; one that saves here overrides OnSave (and sets _savedSuccess itself).
        /// </summary>
        protected override void OnSave()
        {
            _savedSuccess = true;
        }

        public virtual bool CanLeaveWithClose()
        {
            return CanLeave();
        }

        public virtual void Modify()
        {
            DetailViewModelMode = DetailViewModelMode.Modify;
            Init(_currentInfo, ActionWhenTryClose);
        }

        public virtual void ShowSuccess(string msg)
        {
            if (MessagePopUpPanel != null)
                MessagePopUpPanel.Show(msg);
        }

        public virtual void RefreshPropInfos()
        {
            NotifyCurrentChanged();
        }

        /// <summary>
        /// The record's custom properties; CustomPropertyNames holds their names at the same indexes.
        /// </summary>
        public IList<CustomPropInfo> CustomPropInfos { get; set; }

        public ObservableCollection<string> CustomPropertyNames { get; set; }

        /// <summary>
        /// The module whose custom properties the record has; none by default.
        /// </summary>
        protected virtual CustomPropType CustomPropModuleType { get { return (CustomPropType) (-1); } }

        /// <summary>
        /// Tells the view that the custom properties changed, so the buttons bound to them are re-evaluated.
        /// </summary>
        public void HandleCustomRemoveButtonState()
        {
            NotifyOfPropertyChange(() => CustomPropInfos);
            NotifyOfPropertyChange(() => CustomPropertyNames);
        }

        /// <summary>
        /// Opens the editor of the custom property at index; the screens with custom properties override it.
        /// </summary>
        public virtual void OpenCustomPropSelectionChildView(int index)
        {
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close && ActionWhenTryClose != null)
            {
                var action = ActionWhenTryClose;
                ActionWhenTryClose = null;
                action(_savedSuccess ? CurrentInfo : null);
            }
        }

        /// <summary>
        /// 导出所用的 Excel 模板（完整路径）
        /// </summary>
        public virtual string ExportExcelTemplatePath { get { return null; } }

        /// <summary>
        /// 导出文件的默认名称
        /// </summary>
        public virtual string ExportExcelDefaultName { get { return null; } }

        /// <summary>
        /// 导入所用的 Excel 模板
        /// </summary>
        public virtual string ImportExcelTemplatePath { get { return null; } }

        /// <summary>
        /// 把单据写入由模板读出的工作簿
        /// </summary>
        public virtual void ExportToExcel(NPOI.SS.UserModel.IWorkbook template)
        {
        }

        /// <summary>
        /// 从工作簿读入单据
        /// </summary>
        public virtual void ImportFromExcel(NPOI.SS.UserModel.IWorkbook template)
        {
        }

        public virtual void Export()
        {
            ExcelTemplateExport.Run(ExportExcelTemplatePath, ExportExcelDefaultName, ExportToExcel);
        }
    }
}
