/*
 * Bindable user record. Id, LoginName and LoginPsd are set directly without notice, while UserName
 * and UserType go through SetProperty.
 */
using Norsavo.LabManageSystem.UI.ViewModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    public class UserModel : BindableBase
    {
        private int id;
        /// <summary>
        /// A plain int, unlike the nullable Ids in the lab and schedule records, so an unset Id
        /// reads as 0.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private string userName;
        public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value, "UserName"); }
        }

        private int userType;
        public int UserType
        {
            get { return userType; }
            set { SetProperty(ref userType, value, "UserType"); }
        }

        private string loginName;
        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }

        private string loginPsd;
        public string LoginPsd
        {
            get { return loginPsd; }
            set { loginPsd = value; }
        }
    }
}
