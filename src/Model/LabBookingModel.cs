/*
 * Holds one laboratory booking as bindable state: the lab, the course or experiment, the time and
 * section, the class size, the applicant, the approver, the approval outcome and the booking type.
 * Every property except Id stores through SetProperty from BindableBase; Id writes its field
 * directly. Times, dates and sections are strings that nothing here parses or checks, so their
 * format is set by whoever assigns them.
 */
using Norsavo.LabManageSystem.UI.ViewModel;
using System;

namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 实验室预约Model
    /// </summary>
    public class LabBookingModel : BindableBase
    {
        /// <summary>
        /// Nullable, so a booking can carry no Id at all, which is distinct from 0; the setter
        /// bypasses SetProperty.
        /// </summary>
        private int? id;
        /// <summary>
        /// Id
        /// </summary>
        public int? Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// LabId and LabName are set independently, so nothing in this class keeps the name
        /// matching the Id.
        /// </summary>
        private int labId;
        /// <summary>
        /// 实验室Id
        /// </summary>
        public int LabId
        {
            get { return labId; }
            set { SetProperty(ref labId, value); }
        }

        private string labName;
        /// <summary>
        /// 实验室名称
        /// </summary>
        public string LabName
        {
            get { return labName; }
            set { SetProperty(ref labName, value); }
        }

        private string courseName;
        /// <summary>
        /// 课程名称
        /// </summary>
        public string CourseName
        {
            get { return courseName; }
            set { SetProperty(ref courseName, value); }
        }

        private string needDevice;
        /// <summary>
        /// 需要的设备
        /// </summary>
        public string NeedDevice
        {
            get { return needDevice; }
            set { SetProperty(ref needDevice, value); }
        }

        private string courseTime;
        /// <summary>
        /// 上课时间
        /// </summary>
        public string CourseTime
        {
            get { return courseTime; }
            set { SetProperty(ref courseTime, value); }
        }

        /// <summary>
        /// A double, so half hours fit: a session of 1.5 hours is stored as 1.5 rather than
        /// rounded.
        /// </summary>
        private double hours;
        /// <summary>
        /// 学时数
        /// </summary>
        public double Hours
        {
            get { return hours; }
            set { SetProperty(ref hours, value); }
        }

        private string majorGrade;
        /// <summary>
        /// 授课年级专业
        /// </summary>
        public string MajorGrade
        {
            get { return majorGrade; }
            set { SetProperty(ref majorGrade, value); }
        }

        /// <summary>
        /// Plain int with no bounds; zero or a negative count is stored as given.
        /// </summary>
        private int studentCount;
        /// <summary>
        /// 学生数
        /// </summary>
        public int StudentCount
        {
            get { return studentCount; }
            set { SetProperty(ref studentCount, value); }
        }

        private string applicant;
        /// <summary>
        /// 申请人
        /// </summary>
        public string Applicant
        {
            get { return applicant; }
            set { SetProperty(ref applicant, value); }
        }

        /// <summary>
        /// A free string; no phone format check happens here.
        /// </summary>
        private string applicantPhone;
        /// <summary>
        /// 申请人电话
        /// </summary>
        public string ApplicantPhone
        {
            get { return applicantPhone; }
            set { SetProperty(ref applicantPhone, value); }
        }

        private string approver;
        /// <summary>
        /// 审批人
        /// </summary>
        public string Approver
        {
            get { return approver; }
            set { SetProperty(ref approver, value); }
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
        /// Raw int with no enum or range check, so any integer can be stored.
        /// </summary>
        private int approveStatus;
        /// <summary>
        /// 审批状态
        /// </summary>
        public int ApproveStatus
        {
            get { return approveStatus; }
            set { SetProperty(ref approveStatus, value); }
        }

        private string approveSuggestion;
        /// <summary>
        /// 审批意见
        /// </summary>
        public string ApproveSuggestion
        {
            get { return approveSuggestion; }
            set { SetProperty(ref approveSuggestion, value); }
        }

        /// <summary>
        /// Experiment and CourseName are stored separately; neither is derived from the other.
        /// </summary>
        private string experiment;
        /// <summary>
        /// 所属实验
        /// </summary>
        public string Experiment
        {
            get { return experiment; }
            set { SetProperty(ref experiment, value); }
        }

        /// <summary>
        /// Any int is accepted here, including values other than the two listed; the setter
        /// performs no check.
        /// </summary>
        private int type;
        /// <summary>
        /// 预约类型（0：教学1：非教学）
        /// </summary>
        public int Type
        {
            get { return type; }
            set { SetProperty(ref type, value); }
        }

        /// <summary>
        /// One string for the whole booking; any structure inside it is not parsed here.
        /// </summary>
        private string section;
        /// <summary>
        /// 课程节次
        /// </summary>
        public string Section
        {
            get { return section; }
            set { SetProperty(ref section, value); }
        }
    }
}
