using Norsavo.LabManageSystem.UI.WebServices;

namespace Norsavo.LabManageSystem.UI.Messages
{
    /// <summary>
    /// 服务请求错误信息
    /// </summary>
    public class RequestErrorMessage
    {
        /// <summary>
        /// 功能模块
        /// </summary>
        public string Module;

        /// <summary>
        /// 错误码
        /// </summary>
        public ResultCode Code;

        /// <summary>
        /// 消息
        /// </summary>
        public string Message;
    }

    /// <summary>
    /// 设备信息请求错误
    /// </summary>
    public class DeviceInfoRequestErrorMessage : RequestErrorMessage
    {

    }

    /// <summary>
    /// 设备维修记录请求错误
    /// </summary>
    public class RepairRecordRequestErrorMessage : RequestErrorMessage
    {

    }
}
