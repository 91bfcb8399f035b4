/*
 * Schedule record for data binding. Term, year, academy, lab and creator fields notify through
 * SetProperty. Id and the file members are plain. Each of the two files, schedule and task, has a
 * name, a local path and a byte array held side by side.
 */
using Norsavo.LabManageSystem.UI.ViewModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    public class ScheduleModel : BindableBase
    {
        private int? id;

        /// <summary>
        /// Nullable and set directly, so changes to Id raise no notice to bindings.
        /// </summary>
        public int? Id
        {
            get { return id; }
            set { id = value; }
        }

        private int term;

        public int Term
        {
            get { return term; }
            set { SetProperty(ref term, value, "Term"); }
        }

        private int schoolYear;

        public int SchoolYear
        {
            get { return schoolYear; }
            set { SetProperty(ref schoolYear, value, "SchoolYear"); }
        }

        private string academy;

        public string Academy
        {
            get { return academy; }
            set { SetProperty(ref academy, value, "Academy"); }
        }

        private int labId;

        public int LabId
        {
            get { return labId; }
            set { SetProperty(ref labId, value, "LabId"); }
        }

        private string labName;

        public string LabName
        {
            get { return labName; }
            set { SetProperty(ref labName, value, "LabName"); }
        }

        private string createTime;

        /// <summary>
        /// Held as a string rather than a DateTime. No format is checked here, so whatever text is
        /// assigned is kept as is.
        /// </summary>
        public string CreateTime
        {
            get { return createTime; }
            set { SetProperty(ref createTime, value, "CreateTime"); }
        }

        private int createUserId;

        public int CreateUserId
        {
            get { return createUserId; }
            set { SetProperty(ref createUserId, value, "CreateUserId"); }
        }

        private string createUserName;

        public string CreateUserName
        {
            get { return createUserName; }
            set { SetProperty(ref createUserName, value, "CreateUserName"); }
        }

        /// <summary>
        /// These six auto-properties do not notify. The file name, local path and bytes for one
        /// file are separate values, and nothing here keeps them consistent with each other.
        /// </summary>
        public string ScheduleFileName { get; set; }

        public string TaskFileName { get; set; }

        public string LocalScheduleFilePath { get; set; }

        public byte[] ScheduleFileBytes { get; set; }

        public string LocalTaskFilePath { get; set; }

        public byte[] TaskFileBytes { get; set; }
    }
}
