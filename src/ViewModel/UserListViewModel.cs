/*
 * Holds the user list for UserList and reloads it from UserWebService on each search, reporting
 * failures as messenger messages.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System.Collections.ObjectModel;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    /// <summary>
    /// 用户列表视图模型
    /// </summary>
    public class UserListViewModel : BaseViewModel
    {
        private ObservableCollection<UserModel> userList;

        public ObservableCollection<UserModel> UserList
        {
            get { return userList; }
            set { SetProperty(ref userList, value); }
        }

        private UserWebService webService = new UserWebService();

        public UserListViewModel()
        {
            UserList = new ObservableCollection<UserModel>();
        }

        /// <summary>
        /// 按姓名和类型查询用户，null 和 -1 表示不限
        /// </summary>
        public async void LoadUser(string userName, int userType)
        {
            var result = await DoBusyWork(() => webService.LoadUser(userName, userType));
            // On error the old list stays, and the error is sent over the messenger for the window
            // to show.
            if (result.Error != null)
            {
                Messenger.Default.Send(result.Error);
                return;
            }
            // The whole collection is replaced through the property rather than edited item by
            // item.
            UserList = new ObservableCollection<UserModel>(result.Data);
        }
    }
}
