/*
 * Edits a single device borrow record for a detail window: the constructor seeds a new record for
 * the current user, LoadDeviceList fetches the devices it can refer to, and AddOrUpdate saves it.
 * Each server call is run through DoBusyWork and its outcome is reported only through the default
 * Messenger, never returned to the caller. A failure sends BorrowDetailErrorInfo. A successful
 * save sends the record itself and then CloseWindowMessage.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Threading.Tasks;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class DeviceBorrowDetailViewModel : BaseViewModel
    {
        private DeviceBorrowWebService webService;

        private DeviceWebService deviceWebService = new DeviceWebService();

        private DeviceBorrowModel borrowRecord;

        public DeviceBorrowModel BorrowRecord
        {
            get
            {
                return borrowRecord;
            }
            set
            {
                SetProperty(ref borrowRecord, value, "BorrowRecord");
            }
        }

        /// <summary>
        /// The seeded record has no Id, so the first AddOrUpdate takes the add path. Both ApplyDate
        /// and PlanReturnDate start as today's short date string, and the statuses and count start
        /// at zero.
        /// </summary>
        public DeviceBorrowDetailViewModel()
        {
            webService = new DeviceBorrowWebService();
            BorrowRecord = new DeviceBorrowModel()
            {
                ApplyerId = Cache.CurrentUser.Id,
                ApplyerName = Cache.CurrentUser.UserName,
                ApplyDate = DateTime.Now.ToShortDateString(),
                BorrowStatus = 0,
                ApproveStatus = 0,
                ApproveSuggest = "",
                BorrowReason = "",
                ActualReturnDate = "",
                PlanReturnDate = DateTime.Now.ToShortDateString(),
                BorrowCount = 0
            };
        }

        /// <summary>
        /// Returns null when the response carries an error, after posting the error message, so
        /// callers must check for null before using the list.
        /// </summary>
        public async Task<List<DeviceModel>> LoadDeviceList()
        {
            ResponseResult<List<DeviceModel>> response = await DoBusyWork<ResponseResult<List<DeviceModel>>>(this.LoadDeviceListInner);
            if (response.Error != null)
            {
                Messenger.Default.Send(new BorrowDetailErrorInfo(response.Error));
                return null;
            }

            return response.Data;
        }

        private async Task<ResponseResult<List<DeviceModel>>> LoadDeviceListInner()
        {
            return await deviceWebService.LoadDevice();
        }

        /// <summary>
        /// A missing Id means the record has not been stored yet.
        /// </summary>
        public void AddOrUpdate()
        {
            if (!BorrowRecord.Id.HasValue)
            {
                AddBorrowRecord();
            }
            else
            {
                UpdateBorrowRecord();
            }
        }

        /// <summary>
        /// Because this is async void, AddOrUpdate returns before the save finishes, and exceptions
        /// are not observable by the caller.
        /// </summary>
        private async void AddBorrowRecord()
        {
            ResponseResult<int> response = await DoBusyWork<ResponseResult<int>>(this.AddBorrowRecordInner);
            if (response.Error == null)
            {
                // Storing the server-assigned Id before broadcasting lets listeners see the saved
                // identity, and a later AddOrUpdate on this instance would update instead of
                // adding again.
                this.BorrowRecord.Id = response.Data;
                Messenger.Default.Send(BorrowRecord);
                Messenger.Default.Send(new CloseWindowMessage());
            }
            else
            {
                Messenger.Default.Send(new BorrowDetailErrorInfo(response.Error));
            }
        }

        private async Task<ResponseResult<int>> AddBorrowRecordInner()
        {
            return await webService.AddBorrowRecord(this.BorrowRecord);
        }

        /// <summary>
        /// Unlike the add path, the record's Id is left untouched on success.
        /// </summary>
        public async void UpdateBorrowRecord()
        {
            ResponseResult response = await DoBusyWork<ResponseResult>(this.UpdateBorrowRecordInner);
            if (response.Error == null)
            {
                Messenger.Default.Send(BorrowRecord);
                Messenger.Default.Send(new CloseWindowMessage());
            }
            else
            {
                Messenger.Default.Send(new BorrowDetailErrorInfo(response.Error));
            }
        }

        private async Task<ResponseResult> UpdateBorrowRecordInner()
        {
            return await webService.UpdateBorrowRecord(this.BorrowRecord);
        }
    }
}
