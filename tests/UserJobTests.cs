using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using System.Threading.Tasks;
using Xunit;

namespace Norsavo.LabManageSystem.UI.Tests
{
    public class UserJobTests
    {
        private readonly UserWebService service = new UserWebService();

        public UserJobTests()
        {
            StandIn.Use();
        }

        [Fact]
        public async Task LoginReturnsTheUserWithItsPassword()
        {
            var result = await service.Login("admin", "admin");

            Assert.Null(result.Error);
            Assert.Equal("admin", result.Data.LoginPsd);
            Assert.Equal((int)UserTypeEnum.Admin, result.Data.UserType);
        }
    }
}
