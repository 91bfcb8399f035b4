using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.WebServices;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WPF.SphinX.Utility.Helper;

namespace Norsavo.LabManageSystem.UI.Services
{
    public class UserWebService : WebServiceBase
    {
        /// <summary>
        /// The user comes back with its password, which ChangePsd compares with.
        /// </summary>
        public Task<ResponseResult<UserModel>> Login(string loginName, string psd)
        {
            return Call(s => s.Login(loginName, psd), r => r.Data.CopyTo<UserModel>(), Constants.Error_Login);
        }

        /// <summary>
        /// A null name and type -1 load every user.
        /// </summary>
        public Task<ResponseResult<List<UserModel>>> LoadUser(string userName, int userType)
        {
            return Call(s => s.LoadUser(userName, userType), r => r.Data.Select(dto => dto.CopyTo<UserModel>()).ToList(), Constants.Error_LoadAllUser);
        }

        public Task<ResponseResult<List<ConfigModel>>> LoadConfig()
        {
            return Call(s => s.LoadConfig(), r => r.Data.Select(dto => dto.CopyTo<ConfigModel>()).ToList(), Constants.Error_LoadConfig);
        }

        /// <summary>
        /// 注册，返回用户Id
        /// </summary>
        public Task<ResponseResult<int>> Register(UserDTO user)
        {
            return Call(s => s.Register(user), r => r.Data, Constants.Error_Register);
        }

        /// <summary>
        /// The server changes only the fields that are set.
        /// </summary>
        public async Task<ResponseResult> UpdateUser(UserModel user)
        {
            var result = await Call(s => s.UpdateUser(user.CopyTo<UserDTO>()), r => r, "修改用户信息失败");
            return new ResponseResult { Error = result.Error };
        }
    }
}
