/*
 * Defines an error report with a title and detail text, plus subclasses that each wrap an existing
 * report. Every subclass constructor copies ErrorDetail and ErrorTitle from the given ErrorInfo
 * into the new object. The subclasses add no members, so two reports differ only in their runtime
 * type. None of the subclasses has a parameterless constructor, so each must be built from an
 * existing ErrorInfo.
 */
namespace Norsavo.LabManageSystem.UI.Model
{
    #region 用户 错误报告模型

    /// <summary>
    /// 错误报告模型
    /// </summary>
    public class ErrorInfo
    {
        /// <summary>
        /// 错误描述
        /// </summary>
        public string ErrorDetail { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string ErrorTitle { get; set; }
    }

    /// <summary>
    /// 借用记录的错误报告
    /// </summary>
    public class UpdateBorrowRecordErrorInfo : ErrorInfo
    {
        /// <summary>
        /// Copies both strings from error; passing null throws NullReferenceException at the first
        /// read. Later changes to error's properties do not reach this object, because its own
        /// properties were assigned separately.
        /// </summary>
        public UpdateBorrowRecordErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

    /// <summary>
    /// 注册错误报告
    /// </summary>
    public class RegisterErrorInfo : ErrorInfo
    {
        public RegisterErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

    /// <summary>
    /// 修改密码
    /// </summary>
    public class ChangePsdErrorInfo : ErrorInfo
    {
        public ChangePsdErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

    /// <summary>
    /// 浏览图片错误
    /// </summary>
    public class PicViewErrorInfo : ErrorInfo
    {
        public PicViewErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

    /// <summary>
    /// 新增设备 编辑设备
    /// </summary>
    public class DeviceDetailErrorInfo : ErrorInfo
    {
        public DeviceDetailErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

    /// <summary>
    /// 设备维修
    /// </summary>
    public class RepairDetailErrorInfo : ErrorInfo
    {
        public RepairDetailErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

    /// <summary>
    /// 设备借用
    /// </summary>
    public class BorrowDetailErrorInfo : ErrorInfo
    {
        public BorrowDetailErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

    /// <summary>
    /// 添加实验室
    /// </summary>
    public class LabDetailErrorInfo : ErrorInfo
    {
        public LabDetailErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }
    #endregion

    /// <summary>
    /// 添加课表记录
    /// </summary>
    public class ScheduleDetailErrorInfo : ErrorInfo
    {
        /// <summary>
        /// Declared after the region ends but follows the same pattern: it copies the two strings
        /// from error and adds nothing else.
        /// </summary>
        public ScheduleDetailErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

    /// <summary>
    /// 添加详情
    /// </summary>
    public class LabBookingDetailErrorInfo : ErrorInfo
    {
        /// <summary>
        /// Builds from an existing report as the others do; a base ErrorInfo whose fields are null
        /// yields a copy with null fields, with no check.
        /// </summary>
        public LabBookingDetailErrorInfo(ErrorInfo error)
        {
            ErrorDetail = error.ErrorDetail;
            ErrorTitle = error.ErrorTitle;
        }
    }

}
