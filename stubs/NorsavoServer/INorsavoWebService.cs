// Stand-in for the lab management web service: the contract of its ASMX endpoint
// (SOAP 1.1, namespace http://tempuri.org/), one operation for each call of the client's proxy.
using System.ServiceModel;
using Norsavo.LabManageSystem.UI.WebServices;

namespace NorsavoServer
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface INorsavoWebService
    {
        [OperationContract] CommonResultOfUserDTO Login(string loginName, string psd);
        [OperationContract] CommonResultOfInt32 Register(UserDTO user);
        [OperationContract] CommonResultOfListOfUserDTO LoadUser(string userName, int userType);
        [OperationContract] CommonResult UpdateUser(UserDTO user);
        [OperationContract] CommonResultOfListOfConfigDTO LoadConfig();
        [OperationContract] CommonResultOfListOfDeviceInfoDTO LoadDevice();
        [OperationContract] CommonResultOfListOfDeviceInfoDTO LoadDeviceByFilter(int chargerId, string year, string place, string lowUnitPrice, string heightUnitPrice);
        [OperationContract] CommonResultOfInt32 AddDevice(DeviceInfoDTO device);
        [OperationContract] CommonResult UpdateDevice(DeviceInfoDTO device);
        [OperationContract] CommonResult DeleteDevice(int deviceId);
        [OperationContract] CommonResultOfListOfDeviceTypeDTO LoadDeviceType();
        [OperationContract] CommonResultOfListOfDevicePicDTO LoadDevicePic(int deviceId);
        [OperationContract] CommonResult AddDevicePic(int deviceId, DevicePicDTO[] pics);
        [OperationContract] CommonResult DeleteDevicePicByPicId(string[] picIds);
        [OperationContract] CommonResult DeleteDevicePicByDeviceId(int deviceId);
        [OperationContract] CommonResultOfListOfDeviceRepairDTO LoadRepairRecord();
        [OperationContract] CommonResultOfListOfDeviceRepairDTO LoadRepairRecordByFilter(int userId, int status);
        [OperationContract] CommonResultOfInt32 AddRepairRecord(DeviceRepairDTO record);
        [OperationContract] CommonResult UpdateRepairRecord(DeviceRepairDTO record);
        [OperationContract] CommonResult DeleteRepairRecords(int[] ids);
        [OperationContract] CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecord();
        [OperationContract] CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecordByUserId(int userId);
        [OperationContract] CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecordByFilter(string userName, int approveStatus, int returnStatus);
        [OperationContract] CommonResultOfInt32 AddBorrowRecord(DeviceBorrowDTO record);
        [OperationContract] CommonResult UpdateBorrowRecord(DeviceBorrowDTO record);
        [OperationContract] CommonResult DeleteBorrowRecord(int id);
        [OperationContract] CommonResultOfListOfLabDTO LoadLab();
        [OperationContract] CommonResultOfListOfLabDTO LoadLabByFilter(string course, string experiment);
        [OperationContract] CommonResultOfListOfCourseDTO LoadLabCourse();
        [OperationContract] CommonResultOfListOfExperimentDTO LoadLabExperiment();
        [OperationContract] CommonResultOfInt32 AddLab(LabDTO lab);
        [OperationContract] CommonResult UpdateLab(LabDTO lab);
        [OperationContract] CommonResult DeleteLab(int labId);
        [OperationContract] CommonResultOfListOfLabPicDTO LoadLabPic(int labId);
        [OperationContract] CommonResult AddLabPic(int labId, LabPicDTO[] pics);
        [OperationContract] CommonResult DeleteLabPicByLabId(int labId);
        [OperationContract] CommonResult DeleteLabPicByPicId(LabPicDTO[] pics);
        [OperationContract] CommonResultOfListOfLabBookingDTO LoadLabBooking();
        [OperationContract] CommonResultOfListOfLabBookingDTO LoadLabBookingByApplicant(string applicant);
        [OperationContract] CommonResultOfListOfLabBookingDTO LoadLabBookingByApprover(string approver);
        [OperationContract] CommonResultOfListOfLabBookingDTO LoadLabBookingByFilter(string applicant, string approver, string course, string experiment, int status, int labId);
        [OperationContract] CommonResultOfInt32 AddLabBooking(LabBookingDTO booking);
        [OperationContract] CommonResult UpdateLabBooking(LabBookingDTO booking);
        [OperationContract] CommonResult DeleteLabBooking(int id);
        [OperationContract] CommonResult DeleteLabBookings(int[] ids);
        [OperationContract] CommonResultOfListOfApprovedBookingDateDTO SearchFutureBookingRecordByLabId(string labId);
        [OperationContract] CommonResult AddApprovedBookingRecord(ApprovedBookingDateDTO[] dates);
        [OperationContract] CommonResultOfListOfScheduleDTO LoadScheduleAll();
        [OperationContract] CommonResultOfListOfScheduleDTO LoadScheduleByUser(int userId);
        [OperationContract] CommonResultOfListOfScheduleDTO LoadScheduleByFilter(int userId, int schoolYear, int term);
        [OperationContract] CommonResultOfInt32 AddSchedule(ScheduleDTO schedule);
        [OperationContract] CommonResult UpdateSchedule(ScheduleDTO schedule);
        [OperationContract] CommonResult DeleteSchedule(int id, string scheduleFileName, string taskFileName);
        [OperationContract] CommonResultOfFileDTO LoadScheduleFile(string fileName);
    }
}
