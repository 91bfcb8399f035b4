using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

namespace Norsavo.LabManageSystem.UI.Tests
{
    /// <summary>
    /// Repair requests through DeviceRepairWebService and borrow records through
    /// DeviceBorrowWebService, as their list and detail view models call them.
    /// </summary>
    public class RepairAndBorrowJobTests
    {
        /// <summary>
        /// Random.Next excludes its upper bound, so the id lies from 100000 to int.MaxValue minus
        /// 1, well away from small ids that other rows may use.
        /// </summary>
        private readonly int userId = new Random().Next(100000, int.MaxValue);
        private readonly string userName = "申请人" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public RepairAndBorrowJobTests()
        {
            StandIn.Use();
        }

        [Fact]
        public async Task ARepairRequestIsAppliedForApprovedFoundByStatusAndDeleted()
        {
            var service = new DeviceRepairWebService();
            var record = new DeviceRepairModel { DeviceName = "离心机", RepairReason = "不转", ApplyerId = userId, ApplyerName = userName, ApplyDate = "2026-12-01" };

            var add = await service.AddRepairRecord(record);
            record.Id = add.Data;
            // The arguments are applicant id and approve status. A status of 0 finds the record
            // while it still waits for approval.
            var pending = await service.LoadRepairRecordByFilter(userId, 0);
            // Status 1 marks the request approved. The update is expected to move it out of the 0
            // filter and into the 1 filter.
            record.ApproveStatusId = 1;
            record.ApproveSuggest = "同意维修";
            var approve = await service.UpdateRepairRecord(record);
            var stillPending = await service.LoadRepairRecordByFilter(userId, 0);
            var approved = await service.LoadRepairRecordByFilter(userId, 1);
            // A status of -1 drops the status criterion, so the record is found whatever its
            // state.
            var own = await service.LoadRepairRecordByFilter(userId, -1);
            var all = await service.LoadAllRepairRecord();

            Assert.Null(add.Error);
            Assert.Equal(record.Id, Assert.Single(pending.Data).Id);
            Assert.Null(approve.Error);
            Assert.Empty(stillPending.Data);
            Assert.Equal("同意维修", Assert.Single(approved.Data).ApproveSuggest);
            Assert.Single(own.Data);
            Assert.Contains(all.Data, r => r.Id == record.Id);

            Assert.Null((await service.DeleteRepairRecord(new List<int> { record.Id.Value })).Error);
            // After the delete, even the any-status filter for this applicant must come back
            // empty.
            Assert.Empty((await service.LoadRepairRecordByFilter(userId, -1)).Data);
        }

        [Fact]
        public async Task AFailedRepairUpdateIsTitledAsAnUpdate()
        {
            // Id -5 names no stored record, so the update fails, and the error must carry the
            // update title rather than a generic one.
            var result = await new DeviceRepairWebService().UpdateRepairRecord(new DeviceRepairModel { Id = -5, DeviceName = "x" });

            Assert.Equal(Constants.Error_UpdateRepairRecord, result.Error.ErrorTitle);
        }

        [Fact]
        public async Task ABorrowRecordIsAppliedForApprovedGivenBackAndDeleted()
        {
            var service = new DeviceBorrowWebService();
            // The current user is set to the applicant so that LoadByCurrentUserId returns this
            // record.
            Cache.SetCurrentUser(new UserModel { Id = userId, UserName = userName, UserType = (int)UserTypeEnum.Teacher });
            var record = new DeviceBorrowModel { DeviceId = 3, DeviceName = "投影仪", Charger = "负责人", ApplyerId = userId, ApplyerName = userName, BorrowCount = 1 };

            var add = await service.AddBorrowRecord(record);
            record.Id = add.Data;
            var own = await service.LoadByCurrentUserId();
            // The arguments are applicant name, approve status and borrow status. The pair 0, 0
            // finds a request that is neither approved nor lent.
            var pending = await service.LoadByFilter(userName, 0, 0);
            record.ApproveStatus = 1;
            // Approving and lending happen in one update, and the pair 1, 1 must then find the
            // record.
            record.BorrowStatus = 1;
            var approve = await service.UpdateBorrowRecord(record);
            var approvedAndLent = await service.LoadByFilter(userName, 1, 1);
            // Borrow status 2 with a return condition marks the device given back.
            record.BorrowStatus = 2;
            record.DeviceReturnStatus = "完好";
            await service.UpdateBorrowRecord(record);
            // An approve status of -1 ignores approval and matches on borrow status 2 alone.
            var returned = await service.LoadByFilter(userName, -1, 2);
            var all = await service.LoadAll();

            Assert.Null(add.Error);
            Assert.Equal(record.Id, Assert.Single(own.Data).Id);
            Assert.Single(pending.Data);
            Assert.Null(approve.Error);
            Assert.Single(approvedAndLent.Data);
            Assert.Equal("完好", Assert.Single(returned.Data).DeviceReturnStatus);
            Assert.Contains(all.Data, b => b.Id == record.Id);

            Assert.Null((await service.DeleteBorrowRecord(record.Id.Value)).Error);
            Assert.Empty((await service.LoadByCurrentUserId()).Data);
            // Deleting the same id again fails, and the error carries the delete title.
            Assert.Equal(Constants.Error_DelBorrowRecord, (await service.DeleteBorrowRecord(record.Id.Value)).Error.ErrorTitle);
        }
    }
}
