/*
 * Holds the list of device repair records and loads or deletes them through a
 * DeviceRepairWebService, with each service call wrapped in DoBusyWork. Both load methods end in
 * HandleLoadResult, which either replaces the whole list or sends the error over the MVVM Light
 * default messenger. Deletion changes the local list only after the service reports no error.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class DeviceRepairListViewModel : BaseViewModel
    {
        private ObservableCollection<DeviceRepairModel> repairRecordList;

        public ObservableCollection<DeviceRepairModel> RepairRecordList
        {
            get { return repairRecordList; }
            set { SetProperty(ref repairRecordList, value); }
        }

        DeviceRepairWebService webService = new DeviceRepairWebService();

        /// <summary>
        /// Starting with an empty list gives bindings a non-null collection before any load
        /// completes.
        /// </summary>
        public DeviceRepairListViewModel()
        {
            RepairRecordList = new ObservableCollection<DeviceRepairModel>();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its exceptions.
        /// </summary>
        public async void Load()
        {
            var result = await DoBusyWork(async () =>
            {
                if(Cache.CurrentUserAuthority.IsAdmin)
                {
                    return await webService.LoadAllRepairRecord();
                }
                else
                {
                    // Non-admins get only records filtered by the current user's id, with -1
                    // passed as the approve status id.
                    return await webService.LoadRepairRecordByFilter(Cache.CurrentUser.Id, -1);
                }
            });

            HandleLoadResult(result);
        }

        public async void LoadByFilter(int userId, int approveStatusId)
        {
            var result = await DoBusyWork(async () =>
            {
                return await webService.LoadRepairRecordByFilter(userId, approveStatusId);
            });

            HandleLoadResult(result);
        }


        private void HandleLoadResult(ResponseResult<List<DeviceRepairModel>> result)
        {
            if (result.Error == null)
            {
                // The list is replaced with a new collection through the property setter, not
                // refilled item by item.
                RepairRecordList = new ObservableCollection<DeviceRepairModel>(result.Data);
            }
            else
            {
                Messenger.Default.Send<ErrorInfo>(result.Error);
            }
        }

        public async void DeleteRepairRecord(DeviceRepairModel model)
        {
            if (model == null)
            {
                return;
            }

            var result = await DoBusyWork(async () =>
            {
                List<int> idList = new List<int>();
                // Id must have a value, since Value on an empty nullable throws
                // InvalidOperationException. The service takes a list, so the single id is wrapped
                // in one.
                idList.Add(model.Id.Value);

                return await webService.DeleteRepairRecord(idList);
            });

            if (result.Error != null)
            {
                Messenger.Default.Send<ErrorInfo>(result.Error);
                return;
            }

            // Removal comes after the error check, so a failed delete leaves the record in the
            // list.
            RepairRecordList.Remove(model);

        }
    }
}
