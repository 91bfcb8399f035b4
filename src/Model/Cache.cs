using Norsavo.LabManageSystem.UI.Common;
using System.Collections.Generic;

namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// What the client holds for the whole session: the signed-in user, its authority, and lists
    /// loaded once.
    /// </summary>
    public static class Cache
    {
        public static UserModel CurrentUser { get; set; }

        public static UserAuthority CurrentUserAuthority { get; private set; } = new UserAuthority();

        public static List<UserModel> UserList { get; set; } = new List<UserModel>();

        public static List<DeviceTypeModel> DeviceTypeList { get; set; }

        /// <summary>
        /// Sets the current user and the authority flag of its user type.
        /// </summary>
        public static void SetCurrentUser(UserModel user)
        {
            CurrentUser = user;
            CurrentUserAuthority = new UserAuthority
            {
                IsAdmin = user.UserType == (int)UserTypeEnum.Admin,
                IsLabTeacher = user.UserType == (int)UserTypeEnum.LabTeacher,
                IsTeacher = user.UserType == (int)UserTypeEnum.Teacher,
                IsStudent = user.UserType == (int)UserTypeEnum.Student
            };
        }
    }
}
