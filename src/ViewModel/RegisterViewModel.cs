/*
 * Backs the registration and password-change windows. Bound text fields are validated through
 * IDataErrorInfo, then sent to the user web service inside DoBusyWork. A successful registration
 * caches the new user, opens the main window and broadcasts a close message, while a failure is
 * broadcast as an error message. A password change updates the server first, then the cached user
 * and, when present, the stored config password.
 */
using System;
using System.Collections.Generic;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.View;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.WebServices;
using WPF.SphinX.Utility.Helper;
using GalaSoft.MvvmLight.Messaging;
using System.Configuration;
using System.ComponentModel;


namespace Norsavo.LabManageSystem.UI.ViewModel
{
    public class RegisterViewModel : BaseViewModel,IDataErrorInfo
    {
        private UserWebService webService=new UserWebService();

        private string userName;
        private string loginName;
        private int userTypeIndex;
        private string validCode;
        private string validCodeWaterMark;

        /// <summary>
        /// Whole-form check used by Register: it is non-null when any of the three text fields is
        /// null or empty, so it also blocks fields the user never touched.
        /// </summary>
        public string Error
        {
            get
            {
                if (string.IsNullOrEmpty(LoginName) || string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(ValidCode))
                    return "Error";
                else
                    return null;
            }
        }

        public string ValidCodeWaterMark
        {
            get
            {
                return validCodeWaterMark;
            }
            set
            {
                SetProperty(ref validCodeWaterMark, value);
            }
        }

        public string ValidCode
        {
            get
            {
                return validCode;
            }
            set
            {
                SetProperty(ref validCode, value);
            }
        }

        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                SetProperty(ref userName, value);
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
                SetProperty(ref loginName, value);
            }
        }

        public int UserTypeIndex
        {
            get
            {
                return userTypeIndex;
            }
            set
            {
                SetProperty(ref userTypeIndex, value);
                // Runs on every set, even when the index is unchanged. Index 0 gives the first
                // label and any other index the second. The ValidCode error message reuses this
                // label.
                ValidCodeWaterMark = UserTypeIndex == 0 ? "工资号" : "学号";
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Per-field messages treat null as untouched, so a field shows an error only once
                // it holds an empty string.
                if (columnName == "LoginName" && LoginName != null && LoginName.Length == 0)
                    return "登录名不能为空";
                if (columnName == "UserName" && UserName != null && UserName.Length == 0)
                    return "姓名不能为空";
                if (columnName == "ValidCode" && ValidCode != null && ValidCode.Length == 0)
                    return string.Format("{0}不能为空", ValidCodeWaterMark);
                return null;
            }
        }

        public RegisterViewModel()
        {
            // Setting the index to its default still runs the setter, which is what gives the
            // watermark its first value.
            UserTypeIndex = 0;
        }

        /// <summary>
        /// 注册
        /// </summary>
        public async void Register(string psd)
        {
            if (Error != null)
                return;
            // UserType is offset from Teacher: index 0 sends Teacher's value and index 1 sends
            // that value plus one.
            var registerDto = new UserDTO
            {
                LoginName = this.loginName,
                LoginPsd = psd,
                UserName = this.userName,
                UserType = UserTypeIndex + (int)UserTypeEnum.Teacher,
                ValidCode = this.ValidCode
            };
            //存储结果
            var result = await DoBusyWork(async () =>
            {
                return await webService.Register(registerDto);
            });
            // On failure the server error goes out as a RegisterErrorInfo, and the window stays
            // open with nothing cached.
            if (result.Error != null)
            {
                Messenger.Default.Send(new RegisterErrorInfo(result.Error));
                return;
            }
            // The server returns the new user's id in Data, and it is set before copying so the
            // cached user carries it.
            registerDto.Id = result.Data;

            Cache.SetCurrentUser(registerDto.CopyTo<UserModel>());
            //注册成功跳转到主页面
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
            // The close message is sent only after the main window has been shown.
            Messenger.Default.Send(new CloseWindowMessage());
        }


        public async void UpdatePsd(string psd)
        {
            var result=await DoBusyWork(async () => { 
               // Only the id and the new password are sent to the server.
               return await webService.UpdateUser(new UserModel(){
                     Id=Cache.CurrentUser.Id,
                      LoginPsd=psd
               });
            });
            if (result.Error != null)
            {
                Messenger.Default.Send(new ChangePsdErrorInfo(result.Error));
                return;
            }
            // ChangePsd checks the old password against the cached user.
            Cache.CurrentUser.LoginPsd = psd;
            // The config file is rewritten only when a non-empty psd setting already exists, and
            // it stores the ProtectPsd result rather than the plain password.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["psd"]))
            {
                Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                cfg.AppSettings.Settings["psd"].Value = ConvertHelper.ProtectPsd(psd);
                cfg.Save(ConfigurationSaveMode.Modified);
                // Refreshing the section makes later AppSettings reads return the saved value
                // instead of the one already loaded.
                ConfigurationManager.RefreshSection("appSettings");
            }
            Messenger.Default.Send(new CloseWindowMessage());
        }
    }
}
