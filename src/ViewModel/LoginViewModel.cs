/*
 * Handles the login screen: it checks the login name for the view through IDataErrorInfo, sends
 * the credentials to the user web service inside DoBusyWork, and on success caches the user,
 * stores or clears the auto-login settings, caches the user list, opens the main window and tells
 * the login window to close. Failures are broadcast through the default Messenger instead of being
 * thrown.
 */
using GalaSoft.MvvmLight.Messaging;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.View;
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class LoginViewModel : BaseViewModel, System.ComponentModel.IDataErrorInfo
    {
        private UserWebService webService = new UserWebService();

        private string loginName;

        /// <summary>
        /// Reports an error for both null and empty names, while the indexer flags only an empty
        /// string, so a name that was never entered shows no message but still counts as invalid
        /// here.
        /// </summary>
        public string Error => string.IsNullOrEmpty(LoginName) ? "Error" : null;

        public string this[string columnName]
        {
            get
            {
                if (columnName == "LoginName")
                {
                    if (LoginName != null)
                    {
                        if (LoginName.Length == 0)
                        {
                            return "登录名不能为空";
                        }
                    }
                }
                return null;
            }
        }

        public string LoginName
        {
            get
            {
                return loginName;
            }
            set
            {
                // Returns early on an unchanged value, so SetProperty is not called for it.
                if (Equals(value, loginName))
                {
                    return;
                }
                SetProperty(ref loginName, value, "LoginName");
            }
        }

        public async void Login(string name, string psd, bool isAutoLogin)
        {
            //执行登录逻辑
            ResponseResult<UserModel> responseResult = await DoBusyWork(async () =>
            {
                return await webService.Login(name, psd);
            });
            // On failure nothing is cached, saved or opened; the view only receives the error
            // object.
            if (responseResult.Error != null)
            {
                Messenger.Default.Send(responseResult.Error);
                return;
            }
            //登录成功，先把当前用户信息放进缓存
            Cache.SetCurrentUser(responseResult.Data);
            //处理自动登录逻辑
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Without auto-login, both keys are set to empty strings, which clears credentials
            // saved by an earlier login.
            cfg.AppSettings.Settings["loginName"].Value = isAutoLogin ? name : "";
            cfg.AppSettings.Settings["psd"].Value = isAutoLogin ? ConvertHelper.ProtectPsd(psd) : "";
            cfg.Save(ConfigurationSaveMode.Modified);
            // Reloads the section so later reads through ConfigurationManager see the values just
            // saved.
            ConfigurationManager.RefreshSection("appSettings");
            //保存成功后，先查询所有用户的信息，以便代课老师、实验员搜索
            await LoadAllUser();
            //创建主窗体，显示
            var mainWindow = new MainWindow();
            // The main window is shown before the close message is sent.
            mainWindow.Show();
            //发消息到登录窗体的message,关闭登录窗口
            Messenger.Default.Send(new CloseWindowMessage());
        }

        //加载所有用户到缓存
        private async Task LoadAllUser()
        {
            var resResult = await DoBusyWork(LoadAllUserFromService);
            // A failed user load is silent and keeps the previous Cache.UserList.
            if (resResult.Error == null)
            {
                Cache.UserList = resResult.Data;
            }
        }


        public async Task<List<ConfigModel>> LoadConfig()
        {
            var response = await DoBusyWork(LoadConfigFromService);
            if (response.Error != null)
            {
                Messenger.Default.Send(response.Error);
            }
            // Data is returned even after an error has been sent, so callers must handle whatever
            // Data holds then.
            return response.Data;
        }

        private async Task<ResponseResult<List<UserModel>>> LoadAllUserFromService()
        {
            return await webService.LoadUser(null, -1);
        }

        private async Task<ResponseResult<List<ConfigModel>>> LoadConfigFromService()
        {
            return await webService.LoadConfig();
        }
    }
}
