// Stand-in for the lab management web service: its operations on an in-memory store, seeded with
// one admin account, the config entries and a few device types. Every failure answers ServerError
// with a readable message.
using System.Globalization;
using Norsavo.LabManageSystem.UI.WebServices;

namespace NorsavoServer
{
    public class NorsavoWebService : INorsavoWebService
    {
        private readonly object sync = new object();
        private int nextId = 1;
        private readonly List<UserDTO> users = new List<UserDTO>();
        private readonly List<ConfigDTO> configs = new List<ConfigDTO>();
        private readonly List<DeviceTypeDTO> deviceTypes = new List<DeviceTypeDTO>();
        private readonly List<DeviceInfoDTO> devices = new List<DeviceInfoDTO>();
        private readonly List<DevicePicDTO> devicePics = new List<DevicePicDTO>();
        private readonly List<DeviceRepairDTO> repairs = new List<DeviceRepairDTO>();
        private readonly List<DeviceBorrowDTO> borrows = new List<DeviceBorrowDTO>();
        private readonly List<LabDTO> labs = new List<LabDTO>();
        private readonly List<LabPicDTO> labPics = new List<LabPicDTO>();
        private readonly List<LabBookingDTO> bookings = new List<LabBookingDTO>();
        private readonly List<ApprovedBookingDateDTO> bookingDates = new List<ApprovedBookingDateDTO>();
        private readonly List<ScheduleDTO> schedules = new List<ScheduleDTO>();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public NorsavoWebService(string version, string downloadUrl)
        {
            users.Add(new UserDTO { Id = nextId++, LoginName = "admin", LoginPsd = "admin", UserName = "管理员", UserType = 0 });
            configs.Add(new ConfigDTO { Key = "version", Value = version });
            configs.Add(new ConfigDTO { Key = "url", Value = downloadUrl });
            foreach (var name in new[] { "计算机", "仪器仪表", "光学设备" })
                deviceTypes.Add(new DeviceTypeDTO { Id = nextId++, TypeName = name });
        }

        private static T Fail<T>(string message) where T : CommonResult, new()
        {
            return new T { Code = ResultCode.ServerError, ErrorMsg = message };
        }

        private static bool Any(string filter) { return string.IsNullOrEmpty(filter); }

        private static bool Contains(string value, string filter) { return Any(filter) || (value ?? "").Contains(filter); }

        /// <summary>Runs one operation on the store at a time; an exception answers ServerError.</summary>
        private T Run<T>(Func<T> operation) where T : CommonResult, new()
        {
            try
            {
                lock (sync) return operation();
            }
            catch (Exception ex)
            {
                return Fail<T>(ex.Message);
            }
        }

        private CommonResultOfInt32 Add<T>(List<T> list, T item, Action<int> setId)
        {
            int id = nextId++;
            setId(id);
            list.Add(item);
            return new CommonResultOfInt32 { Data = id };
        }

        /// <summary>Replaces the item with the same id, or fails on an unknown id.</summary>
        private CommonResult Replace<T>(List<T> list, T item, Func<T, int> id, string what)
        {
            int index = list.FindIndex(i => id(i) == id(item));
            if (index < 0)
                return Fail<CommonResult>($"{what}（编号 {id(item)}）不存在");
            list[index] = item;
            return new CommonResult();
        }

        /// <summary>Removes the items with these ids; an unknown id fails before anything is removed.</summary>
        private CommonResult Remove<T>(List<T> list, IEnumerable<int> ids, Func<T, int> id, string what)
        {
            foreach (int one in ids)
            {
                if (!list.Any(i => id(i) == one))
                    return Fail<CommonResult>($"{what}（编号 {one}）不存在");
            }
            list.RemoveAll(i => ids.Contains(id(i)));
            return new CommonResult();
        }

        // Users
        public CommonResultOfUserDTO Login(string loginName, string psd) => Run(() =>
        {
            var user = users.FirstOrDefault(u => u.LoginName == loginName && u.LoginPsd == psd);
            return user == null ? Fail<CommonResultOfUserDTO>("登录名或密码错误") : new CommonResultOfUserDTO { Data = user };
        });

        public CommonResultOfInt32 Register(UserDTO user) => Run(() =>
        {
            if (string.IsNullOrEmpty(user.LoginName) || users.Any(u => u.LoginName == user.LoginName))
                return Fail<CommonResultOfInt32>($"登录名 “{user.LoginName}” 已被使用");
            return Add(users, user, id => user.Id = id);
        });

        public CommonResultOfListOfUserDTO LoadUser(string userName, int userType) => Run(() => new CommonResultOfListOfUserDTO
        {
            Data = users.Where(u => Contains(u.UserName, userName) && (userType == -1 || u.UserType == userType))
                .Select(u => new UserDTO { Id = u.Id, LoginName = u.LoginName, UserName = u.UserName, UserType = u.UserType, ValidCode = u.ValidCode })
                .ToArray()
        });

        /// <summary>Changes only the fields that the call sets; a user's type is not changed.</summary>
        public CommonResult UpdateUser(UserDTO user) => Run(() =>
        {
            var stored = users.FirstOrDefault(u => u.Id == user.Id);
            if (stored == null)
                return Fail<CommonResult>($"用户（编号 {user.Id}）不存在");
            stored.UserName = user.UserName ?? stored.UserName;
            stored.LoginName = user.LoginName ?? stored.LoginName;
            stored.LoginPsd = user.LoginPsd ?? stored.LoginPsd;
            stored.ValidCode = user.ValidCode ?? stored.ValidCode;
            return new CommonResult();
        });

        public CommonResultOfListOfConfigDTO LoadConfig() => Run(() => new CommonResultOfListOfConfigDTO { Data = configs.ToArray() });

        // Devices
        public DeviceInfoDTO[] Devices()
        {
            lock (sync)
            {
                foreach (var device in devices)
                    device.HasPic = devicePics.Any(p => p.DeviceId == device.Id);
                return devices.ToArray();
            }
        }

        public CommonResultOfListOfDeviceInfoDTO LoadDevice() => new CommonResultOfListOfDeviceInfoDTO { Data = Devices() };

        /// <summary>-1, an empty or a null filter matches any device.</summary>
        public CommonResultOfListOfDeviceInfoDTO LoadDeviceByFilter(int chargerId, string year, string place, string lowUnitPrice, string heightUnitPrice)
        {
            double low = 0, high = 0;
            if ((!Any(lowUnitPrice) && !double.TryParse(lowUnitPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out low))
                || (!Any(heightUnitPrice) && !double.TryParse(heightUnitPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out high)))
                return Fail<CommonResultOfListOfDeviceInfoDTO>("单价必须是数字");
            return new CommonResultOfListOfDeviceInfoDTO
            {
                Data = Devices().Where(d => (chargerId == -1 || d.ChargerId == chargerId)
                    && (Any(year) || d.PurchaseDate.Year.ToString() == year)
                    && Contains(d.Place, place)
                    && (Any(lowUnitPrice) || d.UnitPrice >= low)
                    && (Any(heightUnitPrice) || d.UnitPrice <= high)).ToArray()
            };
        }

        public CommonResultOfInt32 AddDevice(DeviceInfoDTO device) => Run(() => Add(devices, device, id => device.Id = id));

        public CommonResult UpdateDevice(DeviceInfoDTO device) => Run(() => Replace(devices, device, d => d.Id, "设备"));

        public CommonResult DeleteDevice(int deviceId) => Run(() =>
        {
            devicePics.RemoveAll(p => p.DeviceId == deviceId);
            return Remove(devices, new[] { deviceId }, d => d.Id, "设备");
        });

        public CommonResultOfListOfDeviceTypeDTO LoadDeviceType() => Run(() => new CommonResultOfListOfDeviceTypeDTO { Data = deviceTypes.ToArray() });

        public CommonResultOfListOfDevicePicDTO LoadDevicePic(int deviceId) => Run(() => new CommonResultOfListOfDevicePicDTO { Data = devicePics.Where(p => p.DeviceId == deviceId).ToArray() });

        /// <summary>A picture's id is the PicId it is added with.</summary>
        public CommonResult AddDevicePic(int deviceId, DevicePicDTO[] pics) => Run(() =>
        {
            if (devices.All(d => d.Id != deviceId))
                return Fail<CommonResult>($"设备（编号 {deviceId}）不存在");
            foreach (var pic in pics)
            {
                pic.Id = pic.PicId;
                pic.DeviceId = deviceId;
                devicePics.Add(pic);
            }
            return new CommonResult();
        });

        public CommonResult DeleteDevicePicByPicId(string[] picIds) => Run(() =>
        {
            devicePics.RemoveAll(p => picIds.Contains(p.Id));
            return new CommonResult();
        });

        public CommonResult DeleteDevicePicByDeviceId(int deviceId) => Run(() =>
        {
            devicePics.RemoveAll(p => p.DeviceId == deviceId);
            return new CommonResult();
        });

        // Repairs
        public CommonResultOfListOfDeviceRepairDTO LoadRepairRecord() => Run(() => new CommonResultOfListOfDeviceRepairDTO { Data = repairs.ToArray() });

        /// <summary>A negative user id or status matches any record; status 0 is pending.</summary>
        public CommonResultOfListOfDeviceRepairDTO LoadRepairRecordByFilter(int userId, int status) => Run(() => new CommonResultOfListOfDeviceRepairDTO
        {
            Data = repairs.Where(r => (userId < 0 || r.ApplyerId == userId) && (status < 0 || r.ApproveStatusId == status)).ToArray()
        });

        public CommonResultOfInt32 AddRepairRecord(DeviceRepairDTO record) => Run(() => Add(repairs, record, id => record.Id = id));

        public CommonResult UpdateRepairRecord(DeviceRepairDTO record) => Run(() => Replace(repairs, record, r => r.Id, "维修记录"));

        public CommonResult DeleteRepairRecords(int[] ids) => Run(() => Remove(repairs, ids, r => r.Id, "维修记录"));

        // Borrowing
        public CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecord() => Run(() => new CommonResultOfListOfDeviceBorrowDTO { Data = borrows.ToArray() });

        public CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecordByUserId(int userId) => Run(() => new CommonResultOfListOfDeviceBorrowDTO { Data = borrows.Where(b => b.ApplyerId == userId).ToArray() });

        /// <summary>An empty name and status -1 match any record.</summary>
        public CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecordByFilter(string userName, int approveStatus, int returnStatus) => Run(() => new CommonResultOfListOfDeviceBorrowDTO
        {
            Data = borrows.Where(b => Contains(b.ApplyerName, userName) && (approveStatus == -1 || b.ApproveStatus == approveStatus)
                && (returnStatus == -1 || b.BorrowStatus == returnStatus)).ToArray()
        });

        public CommonResultOfInt32 AddBorrowRecord(DeviceBorrowDTO record) => Run(() => Add(borrows, record, id => record.Id = id));

        public CommonResult UpdateBorrowRecord(DeviceBorrowDTO record) => Run(() => Replace(borrows, record, b => b.Id, "借用记录"));

        public CommonResult DeleteBorrowRecord(int id) => Run(() => Remove(borrows, new[] { id }, b => b.Id, "借用记录"));

        // Labs
        public LabDTO[] Labs()
        {
            lock (sync)
            {
                foreach (var lab in labs)
                    lab.HasPic = labPics.Any(p => p.LabId == lab.Id);
                return labs.ToArray();
            }
        }

        public CommonResultOfListOfLabDTO LoadLab() => new CommonResultOfListOfLabDTO { Data = Labs() };

        /// <summary>Labs with a course and an experiment whose names contain the filters; empty matches any.</summary>
        public CommonResultOfListOfLabDTO LoadLabByFilter(string course, string experiment) => new CommonResultOfListOfLabDTO
        {
            Data = Labs().Where(l => (Any(course) || l.CourseList.Any(c => Contains(c.CourseName, course)))
                && (Any(experiment) || l.ExperimentList.Any(e => Contains(e.ExperimentName, experiment)))).ToArray()
        };

        public CommonResultOfListOfCourseDTO LoadLabCourse() => Run(() => new CommonResultOfListOfCourseDTO { Data = labs.SelectMany(l => l.CourseList).ToArray() });

        public CommonResultOfListOfExperimentDTO LoadLabExperiment() => Run(() => new CommonResultOfListOfExperimentDTO { Data = labs.SelectMany(l => l.ExperimentList).ToArray() });

        private static LabDTO WithLists(LabDTO lab)
        {
            lab.CourseList = lab.CourseList ?? new CourseDTO[0];
            lab.ExperimentList = lab.ExperimentList ?? new ExperimentDTO[0];
            return lab;
        }

        public CommonResultOfInt32 AddLab(LabDTO lab) => Run(() => Add(labs, WithLists(lab), id => lab.Id = id));

        public CommonResult UpdateLab(LabDTO lab) => Run(() => Replace(labs, WithLists(lab), l => l.Id, "实验室"));

        public CommonResult DeleteLab(int labId) => Run(() =>
        {
            labPics.RemoveAll(p => p.LabId == labId);
            return Remove(labs, new[] { labId }, l => l.Id, "实验室");
        });

        public CommonResultOfListOfLabPicDTO LoadLabPic(int labId) => Run(() => new CommonResultOfListOfLabPicDTO { Data = labPics.Where(p => p.LabId == labId).ToArray() });

        public CommonResult AddLabPic(int labId, LabPicDTO[] pics) => Run(() =>
        {
            if (labs.All(l => l.Id != labId))
                return Fail<CommonResult>($"实验室（编号 {labId}）不存在");
            foreach (var pic in pics)
            {
                pic.LabId = labId;
                labPics.Add(pic);
            }
            return new CommonResult();
        });

        public CommonResult DeleteLabPicByLabId(int labId) => Run(() =>
        {
            labPics.RemoveAll(p => p.LabId == labId);
            return new CommonResult();
        });

        public CommonResult DeleteLabPicByPicId(LabPicDTO[] pics) => Run(() =>
        {
            labPics.RemoveAll(p => pics.Any(d => d.Id == p.Id));
            return new CommonResult();
        });

        // Bookings
        public CommonResultOfListOfLabBookingDTO LoadLabBooking() => Run(() => new CommonResultOfListOfLabBookingDTO { Data = bookings.ToArray() });

        public CommonResultOfListOfLabBookingDTO LoadLabBookingByApplicant(string applicant) => LoadLabBookingByFilter(applicant, null, null, null, -1, -1);

        public CommonResultOfListOfLabBookingDTO LoadLabBookingByApprover(string approver) => LoadLabBookingByFilter(null, approver, null, null, -1, -1);

        /// <summary>Null or empty names and -1 match any booking; course and experiment match when contained.</summary>
        public CommonResultOfListOfLabBookingDTO LoadLabBookingByFilter(string applicant, string approver, string course, string experiment, int status, int labId) => Run(() => new CommonResultOfListOfLabBookingDTO
        {
            Data = bookings.Where(b => (Any(applicant) || b.Applicant == applicant) && (Any(approver) || b.Approver == approver)
                && Contains(b.CourseName, course) && Contains(b.Experiment, experiment)
                && (status == -1 || b.ApproveStatus == status) && (labId == -1 || b.LabId == labId)).ToArray()
        });

        /// <summary>The booked lab's teacher approves the booking.</summary>
        private bool SetApprover(LabBookingDTO booking)
        {
            var lab = labs.FirstOrDefault(l => l.Id == booking.LabId);
            booking.Approver = lab?.Teacher;
            return lab != null;
        }

        public CommonResultOfInt32 AddLabBooking(LabBookingDTO booking) => Run(() => SetApprover(booking)
            ? Add(bookings, booking, id => booking.Id = id)
            : Fail<CommonResultOfInt32>($"实验室（编号 {booking.LabId}）不存在"));

        public CommonResult UpdateLabBooking(LabBookingDTO booking) => Run(() => SetApprover(booking)
            ? Replace(bookings, booking, b => b.Id, "实验室预约")
            : Fail<CommonResult>($"实验室（编号 {booking.LabId}）不存在"));

        public CommonResult DeleteLabBooking(int id) => DeleteLabBookings(new[] { id });

        public CommonResult DeleteLabBookings(int[] ids) => Run(() =>
        {
            var result = Remove(bookings, ids, b => b.Id, "实验室预约");
            if (result.Code == ResultCode.Success)
                bookingDates.RemoveAll(d => ids.Contains(d.BookingId));
            return result;
        });

        /// <summary>The lab's approved dates from today on.</summary>
        public CommonResultOfListOfApprovedBookingDateDTO SearchFutureBookingRecordByLabId(string labId) => Run(() => new CommonResultOfListOfApprovedBookingDateDTO
        {
            Data = bookingDates.Where(d => d.LabId.ToString() == labId && DateTime.TryParse(d.CourseDate, out var date) && date >= DateTime.Today).ToArray()
        });

        public CommonResult AddApprovedBookingRecord(ApprovedBookingDateDTO[] dates) => Run(() =>
        {
            bookingDates.AddRange(dates);
            return new CommonResult();
        });

        // Schedules: the two files are kept under their names, apart from the record.
        private void StoreFiles(ScheduleDTO schedule)
        {
            if (schedule.ScheduleFileBytes != null)
                files[schedule.ScheduleFileName] = schedule.ScheduleFileBytes;
            if (schedule.TaskFileBytes != null)
                files[schedule.TaskFileName] = schedule.TaskFileBytes;
            schedule.ScheduleFileBytes = null;
            schedule.TaskFileBytes = null;
        }

        public CommonResultOfListOfScheduleDTO LoadScheduleAll() => LoadScheduleByFilter(-1, -1, -1);

        public CommonResultOfListOfScheduleDTO LoadScheduleByUser(int userId) => LoadScheduleByFilter(userId, -1, -1);

        /// <summary>-1 matches any creator, school year or term.</summary>
        public CommonResultOfListOfScheduleDTO LoadScheduleByFilter(int userId, int schoolYear, int term) => Run(() => new CommonResultOfListOfScheduleDTO
        {
            Data = schedules.Where(s => (userId == -1 || s.CreateUserId == userId) && (schoolYear == -1 || s.SchoolYear == schoolYear)
                && (term == -1 || s.Term == term)).ToArray()
        });

        public CommonResultOfInt32 AddSchedule(ScheduleDTO schedule) => Run(() =>
        {
            if (schedule.ScheduleFileBytes == null || schedule.TaskFileBytes == null)
                return Fail<CommonResultOfInt32>("请上传教学课表和教学任务书");
            StoreFiles(schedule);
            return Add(schedules, schedule, id => schedule.Id = id);
        });

        /// <summary>A file is replaced only when its bytes are sent.</summary>
        public CommonResult UpdateSchedule(ScheduleDTO schedule) => Run(() =>
        {
            var result = Replace(schedules, schedule, s => s.Id, "课表");
            if (result.Code == ResultCode.Success)
                StoreFiles(schedule);
            return result;
        });

        public CommonResult DeleteSchedule(int id, string scheduleFileName, string taskFileName) => Run(() =>
        {
            var stored = schedules.FirstOrDefault(s => s.Id == id);
            if (stored != null)
            {
                files.Remove(stored.ScheduleFileName);
                files.Remove(stored.TaskFileName);
            }
            return Remove(schedules, new[] { id }, s => s.Id, "课表");
        });

        public CommonResultOfFileDTO LoadScheduleFile(string fileName) => Run(() => fileName != null && files.TryGetValue(fileName, out var bytes)
            ? new CommonResultOfFileDTO { Data = new FileDTO { FileContent = bytes } }
            : Fail<CommonResultOfFileDTO>($"附件 “{fileName}” 不存在"));
    }
}
