// The web reference to the lab management web service: a SOAP 1.1 client, document/literal,
// namespace http://tempuri.org/, whose address is the setting
// Norsavo_LabManageSystem_UI_WebServices_NorsavoWebService.
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Norsavo.LabManageSystem.UI.WebServices
{
    [WebServiceBinding(Name = "NorsavoWebServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class NorsavoWebService : SoapHttpClientProtocol
    {
        public NorsavoWebService()
        {
            // The address is read from the application setting once, when the proxy is built, and
            // copied into Url. Changing the setting later does not move an existing instance, but
            // Url can still be reassigned on it before a call.
            this.Url = global::Norsavo.LabManageSystem.UI.Properties.Settings.Default.Norsavo_LabManageSystem_UI_WebServices_NorsavoWebService;
        }

        /// <summary>
        /// Every method below follows one pattern. The attribute sets the SOAPAction header and, by
        /// the document/literal defaults, a request element named after the method. Invoke looks
        /// the method up by the string in its first argument, so that string must equal the C#
        /// method name. It maps the object array onto the method's parameters by position, so the
        /// array must keep their order and count.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/Login")]
        public CommonResultOfUserDTO Login(string loginName, string psd)
        {
            // Invoke sends the request synchronously and blocks the calling thread until a reply
            // or a failure arrives. A SOAP fault surfaces as a SoapException and a network failure
            // as a WebException; neither is caught here. Element [0] of the returned array is the
            // return value, since no method here has out or ref parameters.
            return (CommonResultOfUserDTO)this.Invoke("Login", new object[] { loginName, psd })[0];
        }

        /// <summary>
        /// The whole UserDTO is serialized, each public property as a child element, so a string
        /// property left null is not sent at all.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/Register")]
        public CommonResultOfInt32 Register(UserDTO user)
        {
            return (CommonResultOfInt32)this.Invoke("Register", new object[] { user })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadUser")]
        public CommonResultOfListOfUserDTO LoadUser(string userName, int userType)
        {
            return (CommonResultOfListOfUserDTO)this.Invoke("LoadUser", new object[] { userName, userType })[0];
        }

        /// <summary>
        /// Update and delete calls return a plain CommonResult with no Data, so Code and ErrorMsg
        /// are all the reply carries.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UpdateUser")]
        public CommonResult UpdateUser(UserDTO user)
        {
            return (CommonResult)this.Invoke("UpdateUser", new object[] { user })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadConfig")]
        public CommonResultOfListOfConfigDTO LoadConfig()
        {
            // Parameterless calls pass an empty array, which matches the method's zero parameters.
            return (CommonResultOfListOfConfigDTO)this.Invoke("LoadConfig", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadDevice")]
        public CommonResultOfListOfDeviceInfoDTO LoadDevice()
        {
            return (CommonResultOfListOfDeviceInfoDTO)this.Invoke("LoadDevice", new object[0])[0];
        }

        /// <summary>
        /// Year and both price bounds travel as strings, so this proxy neither parses nor checks
        /// them as numbers. Whatever filtering they cause happens in the service.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/LoadDeviceByFilter")]
        public CommonResultOfListOfDeviceInfoDTO LoadDeviceByFilter(int chargerId, string year, string place, string lowUnitPrice, string heightUnitPrice)
        {
            return (CommonResultOfListOfDeviceInfoDTO)this.Invoke("LoadDeviceByFilter", new object[] { chargerId, year, place, lowUnitPrice, heightUnitPrice })[0];
        }

        /// <summary>
        /// The int in Data is filled by the service; this proxy neither reads nor checks it, and it
        /// is 0 if the reply leaves it unset.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/AddDevice")]
        public CommonResultOfInt32 AddDevice(DeviceInfoDTO device)
        {
            return (CommonResultOfInt32)this.Invoke("AddDevice", new object[] { device })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateDevice")]
        public CommonResult UpdateDevice(DeviceInfoDTO device)
        {
            return (CommonResult)this.Invoke("UpdateDevice", new object[] { device })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteDevice")]
        public CommonResult DeleteDevice(int deviceId)
        {
            return (CommonResult)this.Invoke("DeleteDevice", new object[] { deviceId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadDeviceType")]
        public CommonResultOfListOfDeviceTypeDTO LoadDeviceType()
        {
            return (CommonResultOfListOfDeviceTypeDTO)this.Invoke("LoadDeviceType", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadDevicePic")]
        public CommonResultOfListOfDevicePicDTO LoadDevicePic(int deviceId)
        {
            return (CommonResultOfListOfDevicePicDTO)this.Invoke("LoadDevicePic", new object[] { deviceId })[0];
        }

        /// <summary>
        /// All pictures go in one request with their ImgBytes, which are written as base64 text.
        /// That makes the payload about a third larger than the raw images: three 300 KB images,
        /// 900 KB in all, become roughly 1.2 MB.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/AddDevicePic")]
        public CommonResult AddDevicePic(int deviceId, DevicePicDTO[] pics)
        {
            return (CommonResult)this.Invoke("AddDevicePic", new object[] { deviceId, pics })[0];
        }

        /// <summary>
        /// This method takes picture ids as strings, while DeleteLabPicByPicId takes whole
        /// LabPicDTO objects, so the two calls are not interchangeable.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/DeleteDevicePicByPicId")]
        public CommonResult DeleteDevicePicByPicId(string[] picIds)
        {
            return (CommonResult)this.Invoke("DeleteDevicePicByPicId", new object[] { picIds })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteDevicePicByDeviceId")]
        public CommonResult DeleteDevicePicByDeviceId(int deviceId)
        {
            return (CommonResult)this.Invoke("DeleteDevicePicByDeviceId", new object[] { deviceId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadRepairRecord")]
        public CommonResultOfListOfDeviceRepairDTO LoadRepairRecord()
        {
            return (CommonResultOfListOfDeviceRepairDTO)this.Invoke("LoadRepairRecord", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadRepairRecordByFilter")]
        public CommonResultOfListOfDeviceRepairDTO LoadRepairRecordByFilter(int userId, int status)
        {
            return (CommonResultOfListOfDeviceRepairDTO)this.Invoke("LoadRepairRecordByFilter", new object[] { userId, status })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/AddRepairRecord")]
        public CommonResultOfInt32 AddRepairRecord(DeviceRepairDTO record)
        {
            return (CommonResultOfInt32)this.Invoke("AddRepairRecord", new object[] { record })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateRepairRecord")]
        public CommonResult UpdateRepairRecord(DeviceRepairDTO record)
        {
            return (CommonResult)this.Invoke("UpdateRepairRecord", new object[] { record })[0];
        }

        /// <summary>
        /// The array is sent as one element holding one child per id, so any number of records goes
        /// in a single request.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/DeleteRepairRecords")]
        public CommonResult DeleteRepairRecords(int[] ids)
        {
            return (CommonResult)this.Invoke("DeleteRepairRecords", new object[] { ids })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadBorrowRecord")]
        public CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecord()
        {
            return (CommonResultOfListOfDeviceBorrowDTO)this.Invoke("LoadBorrowRecord", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadBorrowRecordByUserId")]
        public CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecordByUserId(int userId)
        {
            return (CommonResultOfListOfDeviceBorrowDTO)this.Invoke("LoadBorrowRecordByUserId", new object[] { userId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadBorrowRecordByFilter")]
        public CommonResultOfListOfDeviceBorrowDTO LoadBorrowRecordByFilter(string userName, int approveStatus, int returnStatus)
        {
            return (CommonResultOfListOfDeviceBorrowDTO)this.Invoke("LoadBorrowRecordByFilter", new object[] { userName, approveStatus, returnStatus })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/AddBorrowRecord")]
        public CommonResultOfInt32 AddBorrowRecord(DeviceBorrowDTO record)
        {
            return (CommonResultOfInt32)this.Invoke("AddBorrowRecord", new object[] { record })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateBorrowRecord")]
        public CommonResult UpdateBorrowRecord(DeviceBorrowDTO record)
        {
            return (CommonResult)this.Invoke("UpdateBorrowRecord", new object[] { record })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteBorrowRecord")]
        public CommonResult DeleteBorrowRecord(int id)
        {
            return (CommonResult)this.Invoke("DeleteBorrowRecord", new object[] { id })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadLab")]
        public CommonResultOfListOfLabDTO LoadLab()
        {
            return (CommonResultOfListOfLabDTO)this.Invoke("LoadLab", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadLabByFilter")]
        public CommonResultOfListOfLabDTO LoadLabByFilter(string course, string experiment)
        {
            return (CommonResultOfListOfLabDTO)this.Invoke("LoadLabByFilter", new object[] { course, experiment })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadLabCourse")]
        public CommonResultOfListOfCourseDTO LoadLabCourse()
        {
            return (CommonResultOfListOfCourseDTO)this.Invoke("LoadLabCourse", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadLabExperiment")]
        public CommonResultOfListOfExperimentDTO LoadLabExperiment()
        {
            return (CommonResultOfListOfExperimentDTO)this.Invoke("LoadLabExperiment", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/AddLab")]
        public CommonResultOfInt32 AddLab(LabDTO lab)
        {
            return (CommonResultOfInt32)this.Invoke("AddLab", new object[] { lab })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateLab")]
        public CommonResult UpdateLab(LabDTO lab)
        {
            return (CommonResult)this.Invoke("UpdateLab", new object[] { lab })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteLab")]
        public CommonResult DeleteLab(int labId)
        {
            return (CommonResult)this.Invoke("DeleteLab", new object[] { labId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadLabPic")]
        public CommonResultOfListOfLabPicDTO LoadLabPic(int labId)
        {
            return (CommonResultOfListOfLabPicDTO)this.Invoke("LoadLabPic", new object[] { labId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/AddLabPic")]
        public CommonResult AddLabPic(int labId, LabPicDTO[] pics)
        {
            return (CommonResult)this.Invoke("AddLabPic", new object[] { labId, pics })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteLabPicByLabId")]
        public CommonResult DeleteLabPicByLabId(int labId)
        {
            return (CommonResult)this.Invoke("DeleteLabPicByLabId", new object[] { labId })[0];
        }

        /// <summary>
        /// Whole LabPicDTO objects are sent, so any ImgBytes still set on them are encoded and
        /// transmitted along with the ids.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/DeleteLabPicByPicId")]
        public CommonResult DeleteLabPicByPicId(LabPicDTO[] pics)
        {
            return (CommonResult)this.Invoke("DeleteLabPicByPicId", new object[] { pics })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadLabBooking")]
        public CommonResultOfListOfLabBookingDTO LoadLabBooking()
        {
            return (CommonResultOfListOfLabBookingDTO)this.Invoke("LoadLabBooking", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadLabBookingByApplicant")]
        public CommonResultOfListOfLabBookingDTO LoadLabBookingByApplicant(string applicant)
        {
            return (CommonResultOfListOfLabBookingDTO)this.Invoke("LoadLabBookingByApplicant", new object[] { applicant })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadLabBookingByApprover")]
        public CommonResultOfListOfLabBookingDTO LoadLabBookingByApprover(string approver)
        {
            return (CommonResultOfListOfLabBookingDTO)this.Invoke("LoadLabBookingByApprover", new object[] { approver })[0];
        }

        /// <summary>
        /// The six values are matched to elements purely by position. The four strings share a
        /// type, so passing applicant and approver in swapped order still compiles, and each value
        /// lands in the other's element.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/LoadLabBookingByFilter")]
        public CommonResultOfListOfLabBookingDTO LoadLabBookingByFilter(string applicant, string approver, string course, string experiment, int status, int labId)
        {
            return (CommonResultOfListOfLabBookingDTO)this.Invoke("LoadLabBookingByFilter", new object[] { applicant, approver, course, experiment, status, labId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/AddLabBooking")]
        public CommonResultOfInt32 AddLabBooking(LabBookingDTO booking)
        {
            return (CommonResultOfInt32)this.Invoke("AddLabBooking", new object[] { booking })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateLabBooking")]
        public CommonResult UpdateLabBooking(LabBookingDTO booking)
        {
            return (CommonResult)this.Invoke("UpdateLabBooking", new object[] { booking })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteLabBooking")]
        public CommonResult DeleteLabBooking(int id)
        {
            return (CommonResult)this.Invoke("DeleteLabBooking", new object[] { id })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteLabBookings")]
        public CommonResult DeleteLabBookings(int[] ids)
        {
            return (CommonResult)this.Invoke("DeleteLabBookings", new object[] { ids })[0];
        }

        /// <summary>
        /// Every other method that takes a lab id takes an int; this one takes a string, so an int
        /// id must be converted by the caller, for example 12 becomes "12".
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/SearchFutureBookingRecordByLabId")]
        public CommonResultOfListOfApprovedBookingDateDTO SearchFutureBookingRecordByLabId(string labId)
        {
            return (CommonResultOfListOfApprovedBookingDateDTO)this.Invoke("SearchFutureBookingRecordByLabId", new object[] { labId })[0];
        }

        /// <summary>
        /// All dates go in one request; the proxy neither splits nor checks them.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/AddApprovedBookingRecord")]
        public CommonResult AddApprovedBookingRecord(ApprovedBookingDateDTO[] dates)
        {
            return (CommonResult)this.Invoke("AddApprovedBookingRecord", new object[] { dates })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadScheduleAll")]
        public CommonResultOfListOfScheduleDTO LoadScheduleAll()
        {
            return (CommonResultOfListOfScheduleDTO)this.Invoke("LoadScheduleAll", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadScheduleByUser")]
        public CommonResultOfListOfScheduleDTO LoadScheduleByUser(int userId)
        {
            return (CommonResultOfListOfScheduleDTO)this.Invoke("LoadScheduleByUser", new object[] { userId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LoadScheduleByFilter")]
        public CommonResultOfListOfScheduleDTO LoadScheduleByFilter(int userId, int schoolYear, int term)
        {
            return (CommonResultOfListOfScheduleDTO)this.Invoke("LoadScheduleByFilter", new object[] { userId, schoolYear, term })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/AddSchedule")]
        public CommonResultOfInt32 AddSchedule(ScheduleDTO schedule)
        {
            return (CommonResultOfInt32)this.Invoke("AddSchedule", new object[] { schedule })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateSchedule")]
        public CommonResult UpdateSchedule(ScheduleDTO schedule)
        {
            return (CommonResult)this.Invoke("UpdateSchedule", new object[] { schedule })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteSchedule")]
        public CommonResult DeleteSchedule(int id, string scheduleFileName, string taskFileName)
        {
            // The two file names are sent alongside the id; the proxy does not look them up from
            // the record itself.
            return (CommonResult)this.Invoke("DeleteSchedule", new object[] { id, scheduleFileName, taskFileName })[0];
        }

        /// <summary>
        /// The file comes back whole in FileDTO.FileContent, decoded from base64 and held entirely
        /// in memory, so a large file costs its full size on the client.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/LoadScheduleFile")]
        public CommonResultOfFileDTO LoadScheduleFile(string fileName)
        {
            return (CommonResultOfFileDTO)this.Invoke("LoadScheduleFile", new object[] { fileName })[0];
        }
    }
}
