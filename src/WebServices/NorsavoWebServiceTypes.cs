// The data types of the lab management web service (namespace http://tempuri.org/), as the web
// reference NorsavoWebService sends and receives them.
namespace Norsavo.LabManageSystem.UI.WebServices
{
    /// <summary>
    /// Members are serialized by name, so renaming one breaks matching with the service's values.
    /// default(ResultCode) is Success, the first member, so a result whose Code is never set reads
    /// as a success.
    /// </summary>
    public enum ResultCode
    {
        Success,
        ConnectErr,
        ServerError,
    }

    /// <summary>
    /// This is the base of every result type below. The derived types only add Data, so code that
    /// checks just Code and ErrorMsg can accept any of them as CommonResult.
    /// </summary>
    public class CommonResult
    {
        public ResultCode Code { get; set; }
        public string ErrorMsg { get; set; }
    }

    /// <summary>
    /// Data defaults to 0, so a 0 alone cannot tell an unset value from a real 0; only Code says
    /// whether the call worked.
    /// </summary>
    public class CommonResultOfInt32 : CommonResult { public int Data { get; set; } }
    public class CommonResultOfUserDTO : CommonResult { public UserDTO Data { get; set; } }
    public class CommonResultOfFileDTO : CommonResult { public FileDTO Data { get; set; } }
    /// <summary>
    /// List results carry arrays, as the XML mapping gives them. Data stays null when the reply has
    /// no Data element, so it can be null as well as empty.
    /// </summary>
    public class CommonResultOfListOfUserDTO : CommonResult { public UserDTO[] Data { get; set; } }
    public class CommonResultOfListOfConfigDTO : CommonResult { public ConfigDTO[] Data { get; set; } }
    public class CommonResultOfListOfDeviceInfoDTO : CommonResult { public DeviceInfoDTO[] Data { get; set; } }
    public class CommonResultOfListOfDevicePicDTO : CommonResult { public DevicePicDTO[] Data { get; set; } }
    public class CommonResultOfListOfDeviceTypeDTO : CommonResult { public DeviceTypeDTO[] Data { get; set; } }
    public class CommonResultOfListOfDeviceRepairDTO : CommonResult { public DeviceRepairDTO[] Data { get; set; } }
    public class CommonResultOfListOfDeviceBorrowDTO : CommonResult { public DeviceBorrowDTO[] Data { get; set; } }
    public class CommonResultOfListOfLabDTO : CommonResult { public LabDTO[] Data { get; set; } }
    public class CommonResultOfListOfCourseDTO : CommonResult { public CourseDTO[] Data { get; set; } }
    public class CommonResultOfListOfExperimentDTO : CommonResult { public ExperimentDTO[] Data { get; set; } }
    public class CommonResultOfListOfLabPicDTO : CommonResult { public LabPicDTO[] Data { get; set; } }
    public class CommonResultOfListOfLabBookingDTO : CommonResult { public LabBookingDTO[] Data { get; set; } }
    public class CommonResultOfListOfApprovedBookingDateDTO : CommonResult { public ApprovedBookingDateDTO[] Data { get; set; } }
    public class CommonResultOfListOfScheduleDTO : CommonResult { public ScheduleDTO[] Data { get; set; } }

    /// <summary>
    /// Property names here and in the classes below are the XML element names, so renaming any
    /// property breaks matching with the service.
    /// </summary>
    public class UserDTO
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public int UserType { get; set; }
        public string LoginName { get; set; }
        public string LoginPsd { get; set; }
        public string ValidCode { get; set; }
    }

    public class ConfigDTO
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class FileDTO
    {
        public byte[] FileContent { get; set; }
    }

    public class DeviceInfoDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Spec { get; set; }
        public string PurchasePeople { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so it is always sent, as DateTime.MinValue if never
        /// set. The other record types keep their dates as strings, with no format check here.
        /// </summary>
        public System.DateTime PurchaseDate { get; set; }
        public int Count { get; set; }
        public string Charger { get; set; }
        public int ChargerId { get; set; }
        public string Experiment { get; set; }
        public string Place { get; set; }
        public string Info { get; set; }
        public double UnitPrice { get; set; }
        /// <summary>
        /// TotalPrice is stored on its own; nothing in this class derives it, so for example
        /// UnitPrice 2.5 with Count 4 leaves TotalPrice at whatever was set, not 10.
        /// </summary>
        public double TotalPrice { get; set; }
        public string Manufacturer { get; set; }
        /// <summary>
        /// The flag is kept apart from the pictures, which come separately through LoadDevicePic;
        /// nothing here keeps the two in step.
        /// </summary>
        public bool HasPic { get; set; }
    }

    public class DevicePicDTO
    {
        public string Id { get; set; }
        public string PicId { get; set; }
        public int DeviceId { get; set; }
        public string FilePath { get; set; }
        public string FileExtension { get; set; }
        /// <summary>
        /// The whole image is held in memory and goes over the wire as base64.
        /// </summary>
        public byte[] ImgBytes { get; set; }
    }

    public class DeviceTypeDTO
    {
        public int Id { get; set; }
        public string TypeName { get; set; }
    }

    public class DeviceRepairDTO
    {
        public int Id { get; set; }
        public string DeviceName { get; set; }
        public int RepairCount { get; set; }
        public string RepairReason { get; set; }
        /// <summary>
        /// RepairCost is an int, unlike the double prices of DeviceInfoDTO, so casting a price into
        /// it drops the fraction: 99.9 becomes 99.
        /// </summary>
        public int RepairCost { get; set; }
        public int ApproveStatusId { get; set; }
        public string ApproveSuggest { get; set; }
        public string ApplyDate { get; set; }
        public string PurchaseDate { get; set; }
        public string ApplyerName { get; set; }
        public int ApplyerId { get; set; }
    }

    public class DeviceBorrowDTO
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string Charger { get; set; }
        public int BorrowCount { get; set; }
        public string ApplyerName { get; set; }
        public int ApplyerId { get; set; }
        public string BorrowReason { get; set; }
        public string ApplyDate { get; set; }
        public string PlanReturnDate { get; set; }
        public string ActualReturnDate { get; set; }
        public int ApproveStatus { get; set; }
        public string ApproveSuggest { get; set; }
        public int BorrowStatus { get; set; }
        public string DeviceReturnStatus { get; set; }
    }

    public class LabDTO
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public string Teacher { get; set; }
        public int TeacherId { get; set; }
        public string Phone { get; set; }
        public string Major { get; set; }
        public string Course { get; set; }
        public string Experiment { get; set; }
        public string Info { get; set; }
        public double Area { get; set; }
        public bool HasPic { get; set; }
        /// <summary>
        /// Course and Experiment are single strings beside the CourseList and ExperimentList
        /// arrays; nothing here keeps them in step.
        /// </summary>
        public CourseDTO[] CourseList { get; set; }
        public ExperimentDTO[] ExperimentList { get; set; }
    }

    public class CourseDTO
    {
        public string CourseId { get; set; }
        public string CourseName { get; set; }
    }

    public class ExperimentDTO
    {
        public string ExperimentName { get; set; }
        /// <summary>
        /// An experiment is tied to a course through the string CourseId of CourseDTO, not through
        /// an object reference.
        /// </summary>
        public string CourseId { get; set; }
    }

    public class LabPicDTO
    {
        public string Id { get; set; }
        public int LabId { get; set; }
        public string FilePath { get; set; }
        public string FileExtension { get; set; }
        public byte[] ImgBytes { get; set; }
    }

    public class LabBookingDTO
    {
        public int Id { get; set; }
        public int LabId { get; set; }
        public string LabName { get; set; }
        public string CourseName { get; set; }
        public string Experiment { get; set; }
        public string NeedDevice { get; set; }
        public string CourseTime { get; set; }
        public string Section { get; set; }
        /// <summary>
        /// Hours is a double, so fractional values such as 1.5 can be sent.
        /// </summary>
        public double Hours { get; set; }
        public string MajorGrade { get; set; }
        public int StudentCount { get; set; }
        public string Applicant { get; set; }
        public string ApplicantPhone { get; set; }
        public string Approver { get; set; }
        public string ApplyDate { get; set; }
        public int ApproveStatus { get; set; }
        public string ApproveSuggestion { get; set; }
        public int Type { get; set; }
    }

    public class ApprovedBookingDateDTO
    {
        public int BookingId { get; set; }
        /// <summary>
        /// LabId is an int here, though SearchFutureBookingRecordByLabId, which returns these
        /// records, takes the lab id as a string.
        /// </summary>
        public int LabId { get; set; }
        public string CourseDate { get; set; }
        public string CourseSection { get; set; }
    }

    public class ScheduleDTO
    {
        public int Id { get; set; }
        public int SchoolYear { get; set; }
        public int Term { get; set; }
        public string Academy { get; set; }
        public int LabId { get; set; }
        public string LabName { get; set; }
        public string CreateTime { get; set; }
        public int CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public string ScheduleFileName { get; set; }
        /// <summary>
        /// Both files travel inline as base64 in any request or reply that carries this record, so
        /// a list of schedules grows with their file sizes when the service fills them.
        /// </summary>
        public byte[] ScheduleFileBytes { get; set; }
        public string TaskFileName { get; set; }
        public byte[] TaskFileBytes { get; set; }
    }
}
