/*
 * Holds one device repair request as bindable state: the device name, the quantity, the reason,
 * the cost, the approval status and comment, the dates and the applicant. Most properties store
 * through SetProperty from BindableBase, but Id and ApplyerId write their fields directly. Both
 * dates are strings, so no date parsing or ordering happens here.
 */
using Norsavo.LabManageSystem.UI.ViewModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    public class DeviceRepairModel : BindableBase
    {
        /// <summary>
        /// Nullable, so a request can carry no Id at all, which is distinct from 0; the setter
        /// skips SetProperty.
        /// </summary>
        private int? id;
        public int? Id
        {
            get { return id; }
            set { id = value; }
        }

        private string deviceName;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set { SetProperty(ref deviceName, value); }
        }

        private int repairCount;
        /// <summary>
        /// 维修数量
        /// </summary>
        public int RepairCount
        {
            get { return repairCount; }
            set { SetProperty(ref repairCount, value); }
        }


        private string repairReason;
        /// <summary>
        /// 维修原因
        /// </summary>
        public string RepairReason
        {
            get { return repairReason; }
            set { SetProperty(ref repairReason, value); }
        }


        /// <summary>
        /// Cost is an int, so fractional amounts cannot be held; a value like 12.5 has to become a
        /// whole number before it is assigned.
        /// </summary>
        private int repairCost;
        /// <summary>
        /// 维修成本
        /// </summary>
        public int RepairCost
        {
            get { return repairCost; }
            set { SetProperty(ref repairCost, value); }
        }

        /// <summary>
        /// A raw int with no range check; any integer can be stored as the status.
        /// </summary>
        private int approveStatusId;
        /// <summary>
        /// 审核状态
        /// </summary>
        public int ApproveStatusId
        {
            get { return approveStatusId; }
            set { SetProperty(ref approveStatusId, value); }
        }

        private string approveSuggest;
        /// <summary>
        /// 审批意见
        /// </summary>
        public string ApproveSuggest
        {
            get { return approveSuggest; }
            set { SetProperty(ref approveSuggest, value); }
        }

        private string applyDate;
        /// <summary>
        /// 申请日期
        /// </summary>
        public string ApplyDate
        {
            get { return applyDate; }
            set { SetProperty(ref applyDate, value); }
        }

        private string purchaseDate;
        /// <summary>
        /// 购置日期
        /// </summary>
        public string PurchaseDate
        {
            get { return purchaseDate; }
            set { SetProperty(ref purchaseDate, value); }
        }

        private string applyerName;
        /// <summary>
        /// 申请人
        /// </summary>
        public string ApplyerName
        {
            get { return applyerName; }
            set { SetProperty(ref applyerName, value); }
        }

        /// <summary>
        /// The setter writes the field directly, so unlike ApplyerName, a change to ApplyerId goes
        /// through no SetProperty call.
        /// </summary>
        private int applyerId;
        public int ApplyerId
        {
            get { return applyerId; }
            set { applyerId = value; }
        }
    }
}
