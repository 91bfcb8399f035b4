/*
 * Holds one device borrow record as bindable state: the device, the applicant, the reason, the
 * dates, the approval and the return status. Every property stores into its own private field
 * through SetProperty from BindableBase, so no property is derived from another. Dates are kept as
 * strings, not DateTime, so their format is whatever was assigned. No order between the apply,
 * planned-return and actual-return dates is enforced here.
 */
using Norsavo.LabManageSystem.UI.ViewModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 设备借用记录Model
    /// </summary>
    public class DeviceBorrowModel : BindableBase
    {
        /// <summary>
        /// Nullable, so a record can carry no Id at all, which is distinct from an Id of 0.
        /// </summary>
        private int? id;
        /// <summary>
        /// Id
        /// </summary>
        public int? Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        /// <summary>
        /// Holds the device key; DeviceName and Charger are separate values and are not looked up
        /// from this Id here.
        /// </summary>
        private int deviceId;
        /// <summary>
        /// 设备Id
        /// </summary>
        public int DeviceId
        {
            get { return deviceId; }
            set { SetProperty(ref deviceId, value); }
        }

        private string charger;
        /// <summary>
        /// 负责人
        /// </summary>
        public string Charger
        {
            get { return charger; }
            set { SetProperty(ref charger, value); }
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

        /// <summary>
        /// Any int is accepted, including zero or negative; no check against a device's Count
        /// happens in this class.
        /// </summary>
        private int borrowCount;
        /// <summary>
        /// 借用数量
        /// </summary>
        public int BorrowCount
        {
            get { return borrowCount; }
            set { SetProperty(ref borrowCount, value); }
        }

        private string applyerName;
        /// <summary>
        /// 申请人名称
        /// </summary>
        public string ApplyerName
        {
            get { return applyerName; }
            set { SetProperty(ref applyerName, value); }
        }

        /// <summary>
        /// ApplyerId and ApplyerName are set independently, so nothing here keeps the name matching
        /// the Id.
        /// </summary>
        private int applyerId;
        /// <summary>
        /// 申请人Id
        /// </summary>
        public int ApplyerId
        {
            get { return applyerId; }
            set { SetProperty(ref applyerId, value); }
        }

        private string borrowReason;
        /// <summary>
        /// 借用原因
        /// </summary>
        public string BorrowReason
        {
            get { return borrowReason; }
            set { SetProperty(ref borrowReason, value); }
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

        /// <summary>
        /// Stays null until assigned, as any string field does; the class never fills it in from
        /// BorrowStatus.
        /// </summary>
        private string actualReturnDate;
        /// <summary>
        /// 实际归还日期
        /// </summary>
        public string ActualReturnDate
        {
            get { return actualReturnDate; }
            set { SetProperty(ref actualReturnDate, value); }
        }

        private string planReturnDate;
        /// <summary>
        /// 计划归还日期
        /// </summary>
        public string PlanReturnDate
        {
            get { return planReturnDate; }
            set { SetProperty(ref planReturnDate, value); }
        }

        /// <summary>
        /// A raw int with no enum or range check, so any integer can be stored.
        /// </summary>
        private int approveStatus;
        /// <summary>
        /// 审核状态
        /// </summary>
        public int ApproveStatus
        {
            get { return approveStatus; }
            set { SetProperty(ref approveStatus, value); }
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

        /// <summary>
        /// Any int is stored, including codes outside the listed ones; the setter does not
        /// validate.
        /// </summary>
        private int borrowStatus;
        /// <summary>
        /// 借用状态
        /// 0 未归还
        /// 1 正常归还
        /// 2 损坏归还
        /// 3 丢失
        /// 4 逾期归还
        /// </summary>
        public int BorrowStatus
        {
            get { return borrowStatus; }
            set { SetProperty(ref borrowStatus, value); }
        }

        /// <summary>
        /// A free-text string kept apart from the numeric BorrowStatus; setting one does not change
        /// the other.
        /// </summary>
        private string deviceReturnStatus;
        /// <summary>
        /// 设备归还状态
        /// </summary>
        public string DeviceReturnStatus
        {
            get { return deviceReturnStatus; }
            set { SetProperty(ref deviceReturnStatus, value); }
        }
    }
}
