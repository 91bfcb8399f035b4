using Norsavo.LabManageSystem.UI.Common.Cache;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Services;
using Norsavo.LabManageSystem.UI.ViewModel;
using Norsavo.LabManageSystem.UI.WebServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WPF.SphinX.Utility.Helper;
using Xunit;

namespace Norsavo.LabManageSystem.UI.Tests
{
    /// <summary>
    /// The device jobs through DeviceWebService, as the device windows' view models call it, and
    /// the device list as CloudantHelper reads it from the store.
    /// </summary>
    public class DeviceJobTests
    {
        private readonly DeviceWebService service = new DeviceWebService();
        /// <summary>
        /// Built as "楼" plus the first eight hex characters of a new GUID, for example 楼3f2a9c1b.
        /// xUnit makes a fresh instance for each test, so each test gets its own place.
        /// </summary>
        private readonly string place = "楼" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public DeviceJobTests()
        {
            // This runs again for every test because the unreachable-server test leaves the shared
            // setting pointing at port 9.
            StandIn.Use();
        }

        /// <summary>
        /// Adds one unit bought on 1 March of the given year at this test's place, sent as a DTO
        /// copy. It keeps the returned id on the model, since every later update, picture and
        /// delete call addresses the device by that id.
        /// </summary>
        private async Task<DeviceModel> Add(string name, int chargerId, int year, double unitPrice)
        {
            var device = new DeviceModel { Name = name, Place = place, ChargerId = chargerId, PurchaseDate = new DateTime(year, 3, 1), Count = 1, UnitPrice = unitPrice };
            var result = await service.AddDevice(device.CopyTo<DeviceInfoDTO>());
            Assert.Null(result.Error);
            device.Id = result.Data;
            return device;
        }

        private static DeviceModel FromStore(int? id)
        {
            // Reads the whole table and picks the row with the id. SingleOrDefault gives null once
            // the device is gone, which the delete asserts rely on.
            return CloudantHelper.ReadTable<DeviceListModel>("device").Data.SingleOrDefault(d => d.Id == id);
        }

        [Fact]
        public async Task ADeviceIsAddedEditedGivenPicturesAndDeleted()
        {
            var device = await Add("示波器", 7, 2014, 3000);
            device.Name = "数字示波器";
            var update = await service.UpdateDevice(device.CopyTo<DeviceInfoDTO>());
            // The picture id is built from place, so the single-picture assert and the delete by
            // picture id cannot touch another test's pictures.
            var addPic = await service.AddDevicePic(device.Id.Value, new List<DevicePicDTO> { new DevicePicDTO { DeviceId = device.Id.Value, PicId = "pic-" + place, ImgBytes = new byte[] { 1, 2, 3 } } });
            var pics = await service.LoadDevicePic(device.Id.Value);
            var stored = FromStore(device.Id);

            Assert.Null(update.Error);
            Assert.Null(addPic.Error);
            Assert.Equal("pic-" + place, Assert.Single(pics.Data).Id);
            Assert.Equal(new byte[] { 1, 2, 3 }, pics.Data[0].ImgBytes);
            Assert.Equal("数字示波器", stored.Name);
            // The stored row must report the picture, not just the picture list.
            Assert.True(stored.HasPic);

            // Deleting by picture id must clear both the picture list and the row's HasPic.
            await service.DeleteDevicePicByPicId(new List<string> { "pic-" + place });
            Assert.Empty((await service.LoadDevicePic(device.Id.Value)).Data);
            Assert.False(FromStore(device.Id).HasPic);

            Assert.Null((await service.DeleteDevice(device.Id.Value)).Error);
            Assert.Null(FromStore(device.Id));
            // A second delete of an id that is already gone must answer with an error rather than
            // succeed.
            Assert.NotNull((await service.DeleteDevice(device.Id.Value)).Error);
        }

        [Fact]
        public async Task DevicesAreFoundByChargerYearPlaceAndPriceBand()
        {
            var cheap = await Add("万用表", 11, 2013, 500);
            var dear = await Add("光谱仪", 12, 2015, 600000);

            // The arguments are charger id, purchase year as text, place, and the lower and upper
            // price as text. A value of -1, an empty or null year, or a null bound leaves that
            // criterion out. With only place set, both devices come back.
            var byCharger = await service.LoadDeviceByFilter(11, "", place, null, null);
            var byYear = await service.LoadDeviceByFilter(-1, "2015", place, null, null);
            // The band 0 to 10000 holds the 500 device but not the 600000 one.
            var lowBand = await service.LoadDeviceByFilter(-1, "", place, "0", "10000");
            // A null year and a null upper bound leave an open band from 500000 up, so only the
            // 600000 device is returned.
            var highBand = await service.LoadDeviceByFilter(-1, null, place, "500000", null);
            var any = await service.LoadDeviceByFilter(-1, "", place, null, null);

            Assert.Equal(cheap.Id, Assert.Single(byCharger.Data).Id);
            Assert.Equal(dear.Id, Assert.Single(byYear.Data).Id);
            Assert.Equal(cheap.Id, Assert.Single(lowBand.Data).Id);
            Assert.Equal(dear.Id, Assert.Single(highBand.Data).Id);
            Assert.Equal(2, any.Data.Count);
        }

        [Fact]
        public async Task DeviceTypesAreLoadedIntoTheCache()
        {
            // Cleared first so the assert proves this load filled the cache, not an earlier test.
            Cache.DeviceTypeList = null;

            await new DeviceTypeViewModel().LoadDeviceType();

            Assert.NotEmpty(Cache.DeviceTypeList);
            Assert.All(Cache.DeviceTypeList, t => Assert.False(string.IsNullOrEmpty(t.TypeName)));
        }

        [Fact]
        public async Task AnUnreachableServerAnswersWithTheTitledError()
        {
            // No server is expected to answer here, so each service below fails to connect.
            StandIn.Use("http://127.0.0.1:9/NorsavoWebService.asmx");

            var devices = await service.LoadDevice();
            var login = await new UserWebService().Login("admin", "admin");
            var schedules = await new ScheduleWebService().LoadAllSchedule();
            var bookingDelete = await new LabBookingWebServcie().DeleteLabBookings(new List<int> { 1 });

            // Each service titles the error with its own job. The shared connection text appears
            // as the detail, as the schedule reply shows.
            Assert.Null(devices.Data);
            Assert.Equal("获取设备信息", devices.Error.ErrorTitle);
            Assert.Equal(Common.Constants.Error_Login, login.Error.ErrorTitle);
            Assert.False(string.IsNullOrEmpty(login.Error.ErrorDetail));
            Assert.Equal("服务器连接异常，请联系管理员", schedules.Error.ErrorDetail);
            Assert.Equal(Common.Constants.Error_DelLabBooking, bookingDelete.Error.ErrorTitle);
        }
    }
}
