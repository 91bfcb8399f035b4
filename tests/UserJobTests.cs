using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.WebServices;
using System;
using System.Configuration;
using System.Threading.Tasks;
using Xunit;

namespace Norsavo.LabManageSystem.UI.Tests
{
    /// <summary>
    /// Log in, the version check, register, change password and the user list, through UserWebService.
    /// </summary>
    public class UserJobTests
    {
        private readonly UserWebService service = new UserWebService();

        public UserJobTests()
        {
            StandIn.Use();
        }

        private async Task<UserDTO> RegisterTeacher(string psd)
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            // Registers with type 2 and the given ValidCode, and keeps the returned id on the DTO
            // for the later lookups and update.
            var user = new UserDTO { LoginName = "t" + name, LoginPsd = psd, UserName = "老师" + name, UserType = 2, ValidCode = "1001" };
            var result = await service.Register(user);
            Assert.Null(result.Error);
            user.Id = result.Data;
            return user;
        }

        [Fact]
        public async Task LoginReturnsTheUserWithItsPassword()
        {
            var result = await service.Login("admin", "admin");

            Assert.Null(result.Error);
            // The login reply includes the password itself, not only the user's details.
            Assert.Equal("admin", result.Data.LoginPsd);
            Assert.Equal((int)UserTypeEnum.Admin, result.Data.UserType);
        }

        [Fact]
        public async Task LoginWithAWrongPasswordAnswersTheServerMessageUnderTheLoginTitle()
        {
            var result = await service.Login("admin", "wrong");

            Assert.Null(result.Data);
            Assert.Equal(Constants.Error_Login, result.Error.ErrorTitle);
            // The detail holds the server's message, so only its presence is checked.
            Assert.False(string.IsNullOrEmpty(result.Error.ErrorDetail));
        }

        [Fact]
        public async Task LoadConfigGivesTheVersionAndDownloadAddressTheLoginChecks()
        {
            var result = await service.LoadConfig();

            Assert.Null(result.Error);
            // The server's version must equal the "version" appSetting in this App.config.
            Assert.Equal(ConfigurationManager.AppSettings["version"], result.Data.Find(c => c.Key == "version").Value);
            Assert.StartsWith("http", result.Data.Find(c => c.Key == "url").Value);
        }

        [Fact]
        public async Task ARegisteredUserIsFoundByNameAndTypeAndItsLoginNameCannotBeTakenAgain()
        {
            var user = await RegisterTeacher("p1");

            var byNameAndType = await service.LoadUser(user.UserName, user.UserType);
            var otherType = await service.LoadUser(user.UserName, (int)UserTypeEnum.Student);
            // A null name and type -1 drop both criteria, so the seeded admin is listed.
            var all = await service.LoadUser(null, -1);
            // Reusing the login name must fail under the register title, even with other fields
            // changed.
            var again = await service.Register(new UserDTO { LoginName = user.LoginName, LoginPsd = "x", UserName = "x", UserType = 3 });

            Assert.Equal(user.Id, Assert.Single(byNameAndType.Data).Id);
            Assert.Empty(otherType.Data);
            Assert.Contains(all.Data, u => u.LoginName == "admin");
            Assert.Equal(Constants.Error_Register, again.Error.ErrorTitle);
        }

        [Fact]
        public async Task AChangedPasswordLogsInAndTheOldOneNoLonger()
        {
            var user = await RegisterTeacher("old");

            // Only Id and the new password are set, and the update must still succeed.
            var update = await service.UpdateUser(new UserModel { Id = user.Id, LoginPsd = "new" });
            var withNew = await service.Login(user.LoginName, "new");
            var withOld = await service.Login(user.LoginName, "old");

            Assert.Null(update.Error);
            Assert.Equal(user.UserName, withNew.Data.UserName);
            // The old password must be refused after the change.
            Assert.NotNull(withOld.Error);
        }
    }
}
