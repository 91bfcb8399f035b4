/*
 * Backs a form for creating or editing a device repair record. The constructor seeds a new record
 * with today's date for both apply and purchase dates, the cached current user as applicant, and
 * zero repair count and cost. AddOrUpdateRepairRecord adds the record when it has no Id and
 * updates it otherwise. Both paths run the web call through DoBusyWork. On error they broadcast a
 * RepairDetailErrorInfo on the default messenger and leave the window open. On success they send a
 * close-window message and then the record itself.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class DeviceRepairDetailViewModel : BaseViewModel
    {
        DeviceRepairWebService webService;

        public DeviceRepairDetailViewModel()
        {
            webService = new DeviceRepairWebService();
            RepairRecord = new DeviceRepairModel
            {
                ApplyDate = DateTime.Now.ToShortDateString(),
                PurchaseDate = DateTime.Now.ToShortDateString(),
                ApplyerName = Cache.CurrentUser.UserName,
                ApplyerId = Cache.CurrentUser.Id,
                RepairCount = 0,
                RepairCost = 0,
            };
        }

        DeviceRepairModel deviceRepairRecord;
        public DeviceRepairModel RepairRecord
        {
            get { return deviceRepairRecord; }
            set { SetProperty(ref deviceRepairRecord, value); }
        }


        /// <summary>
        /// Returns void, so callers learn the outcome only through the messenger messages the two
        /// helpers send.
        /// </summary>
        public async void AddOrUpdateRepairRecord()
        {
            if(RepairRecord.Id == null)
            {
                //执行添加设备情况
                await AddRepairRecord();
            }
            else
            {
                //执行修改基本信息
                await UpdateRepairRecord();
            }
        }


        private async Task UpdateRepairRecord()
        {
            var responseResult = await DoBusyWork(async () =>
            {
                return await webService.UpdateRepairRecord(RepairRecord);
            });

            if (responseResult.Error != null)
            {
                Messenger.Default.Send<RepairDetailErrorInfo>(new RepairDetailErrorInfo(responseResult.Error));
                return;
            }

            // The close request is sent before the record, so listeners get the saved record after
            // the window has been asked to close.
            Messenger.Default.Send<Messages.CloseWindowMessage>(new Messages.CloseWindowMessage());
            Messenger.Default.Send<DeviceRepairModel>(RepairRecord);
        }

        private async Task AddRepairRecord()
        {
            var responseResult = await DoBusyWork(async () =>
            {
                return await webService.AddRepairRecord(RepairRecord);
            });

            if (responseResult.Error != null)
            {
                Messenger.Default.Send<RepairDetailErrorInfo>(new RepairDetailErrorInfo(responseResult.Error));
                return;
            }

            // Stores the Id returned by the service, so listeners see the new Id and a later save
            // of this record takes the update path.
            RepairRecord.Id = responseResult.Data;
            Messenger.Default.Send<Messages.CloseWindowMessage>(new Messages.CloseWindowMessage());
            Messenger.Default.Send<DeviceRepairModel>(RepairRecord);
        }

    }
}
