/*
 * Tests the rules the service jobs rest on: how a reply becomes a result, the authority of each
 * user type, and the file read. The class derives from WebServiceBase so it can call the
 * reply-mapping methods directly. The assembly attribute turns off parallel runs for every test
 * class. Tests share static state: the service address in Settings.Default and the cached current
 * user and device types. A run in parallel could see another test's values.
 */
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.WebServices;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norsavo.LabManageSystem.UI.Tests
{
    /// <summary>
    /// The rules the jobs rest on: how a service reply becomes a result, the authority of each
    /// user type, and the file read that refuses a file another program holds.
    /// </summary>
    public class RuleTests : WebServiceBase
    {
        public RuleTests()
        {
            // The result mapping makes a proxy, which must not take the coded default address.
            StandIn.Use();
        }

        [Theory]
        [InlineData(ResultCode.Success, null)]
        [InlineData(ResultCode.ConnectErr, "服务器连接异常，请联系管理员")]
        [InlineData(ResultCode.ServerError, "服务端消息")]
        public void AReplyWithDataKeepsItOnlyOnSuccessAndOtherwiseGivesATitledError(ResultCode code, string detail)
        {
            // The reply carries data 42 and a server message. Success keeps 42 and gives no error.
            // ConnectErr leaves Data at 0 and replaces the message with the fixed connection text.
            // ServerError passes the server message through. Each failure takes the caller's
            // title.
            var result = HandleResultWithIntReturn(new CommonResultOfInt32 { Code = code, Data = 42, ErrorMsg = "服务端消息" }, "标题");

            Assert.Equal(code == ResultCode.Success ? 42 : 0, result.Data);
            Assert.Equal(detail, result.Error?.ErrorDetail);
            Assert.Equal(code == ResultCode.Success ? null : "标题", result.Error?.ErrorTitle);
        }

        [Theory]
        [InlineData(ResultCode.Success, null)]
        [InlineData(ResultCode.ConnectErr, "服务器连接异常，请联系管理员")]
        [InlineData(ResultCode.ServerError, "服务端消息")]
        public void AReplyWithoutDataGivesAnErrorOnlyOnFailure(ResultCode code, string detail)
        {
            // The same mapping holds without data. There is no error on success, the fixed text on
            // a connection error, and the server message otherwise.
            var result = HandleResultWithNoReturn(new CommonResult { Code = code, ErrorMsg = "服务端消息" }, "标题");

            Assert.Equal(detail, result.Error?.ErrorDetail);
        }

        [Theory]
        [InlineData(UserTypeEnum.Admin, true, true, true, true)]
        [InlineData(UserTypeEnum.LabTeacher, true, true, true, false)]
        [InlineData(UserTypeEnum.Teacher, true, false, true, false)]
        [InlineData(UserTypeEnum.Student, false, false, false, false)]
        public void EachUserTypeGetsItsAuthority(UserTypeEnum type, bool device, bool repairAndSchedule, bool borrow, bool user)
        {
            // The authority is read from the cache right after the user is set, so the cache must
            // derive it from UserType.
            Cache.SetCurrentUser(new UserModel { Id = 1, UserType = (int)type });
            var auth = Cache.CurrentUserAuthority;

            Assert.Equal(type == UserTypeEnum.Admin, auth.IsAdmin);
            Assert.Equal(type == UserTypeEnum.LabTeacher, auth.IsLabTeacher);
            Assert.Equal(type == UserTypeEnum.Teacher, auth.IsTeacher);
            Assert.Equal(type == UserTypeEnum.Student, auth.IsStudent);
            // One flag covers both repair and schedule. Lab and booking authority are expected for
            // every type. For example, a Teacher gets device true, repair and schedule false,
            // borrow true and user false.
            Assert.Equal(new[] { device, repairAndSchedule, repairAndSchedule, borrow, user, true, true },
                new[] { auth.DeviceAuth, auth.RepairAuth, auth.ScheduleAuth, auth.BorrowAuth, auth.UserAuth, auth.LabAuth, auth.BookingAuth });
        }

        [Fact]
        public void AFileHeldOpenByAnotherProgramIsNotRead()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 7 });

            // The file is held open for read-write while others may only read. While it stays
            // open, GetFile must throw IOException instead of returning bytes.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
            {
                Assert.Throws<IOException>(() => FileHelper.GetFile(path));
            }
            // Once the holder is disposed, the same file reads back its one byte.
            Assert.Equal(new byte[] { 7 }, FileHelper.GetFile(path));
        }
    }
}
