/*
 * Holds four role flags, each set through SetProperty with its own name. Seven read-only
 * permission properties OR those flags together each time they are read. Nothing in the class
 * passes the permission names to SetProperty.
 */
using Norsavo.LabManageSystem.UI.ViewModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    public class UserAuthority : BindableBase
    {
        private bool isStudent;

        public bool IsStudent
        {
            get { return isStudent; }
            set { SetProperty(ref isStudent, value, "IsStudent"); }
        }
        private bool isLabTeacher;

        public bool IsLabTeacher
        {
            get { return isLabTeacher; }
            set { SetProperty(ref isLabTeacher, value, "IsLabTeacher"); }
        }
        private bool isAdmin;

        public bool IsAdmin
        {
            get { return isAdmin; }
            set { SetProperty(ref isAdmin, value, "IsAdmin"); }
        }
        private bool isTeacher;

        public bool IsTeacher
        {
            get { return isTeacher; }
            set { SetProperty(ref isTeacher, value, "IsTeacher"); }
        }

        /// <summary>
        /// Example: a user with only IsStudent true gets true from LabAuth and BookingAuth and
        /// false from the other five. IsAdmin alone makes all seven true.
        /// </summary>
        public bool DeviceAuth { get { return IsAdmin || IsLabTeacher || IsTeacher; } }
        public bool LabAuth { get { return IsAdmin || IsLabTeacher || IsStudent || IsTeacher; } }
        public bool ScheduleAuth { get { return IsAdmin || IsLabTeacher; } }
        public bool BookingAuth { get { return IsAdmin || IsLabTeacher || IsStudent || IsTeacher; } }
        public bool BorrowAuth { get { return IsAdmin || IsLabTeacher || IsTeacher; } }
        public bool RepairAuth { get { return IsAdmin || IsLabTeacher; } }
        public bool UserAuth { get { return IsAdmin; } }
    }

    /// <summary>
    /// Pairs an ErrorInfo with a payload of type T. The non-generic form below carries only the
    /// error.
    /// </summary>
    public class ResponseResult<T>
    {
        public ErrorInfo Error { get; set; }

        public T Data { get; set; }
    }

    public class ResponseResult
    {
        public ErrorInfo Error { get; set; }
    }
}
