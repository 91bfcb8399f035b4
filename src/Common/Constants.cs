/*
 * Holds the app's fixed UI text (window title, dialog captions, module names, failure messages,
 * approval and borrow/return status labels) and builds resource file paths from the executable's
 * base directory. The strings are const, so C# copies their values into any assembly that uses
 * them. A changed value only takes effect there after that assembly is rebuilt. The path
 * properties are not cached; each read recomputes the path.
 */
using System;

namespace Norsavo.LabManageSystem.UI.Common
{
    public class Constants
    {
        /// <summary>
        /// Shared application title text.
        /// </summary>
        public const string AppTitle = "星河学院实验室管理系统";

        public const string SERVERERROR = "无法连接到服务器，请您联系管理员（12345678）";

        /// <summary>
        /// 窗口标题名
        /// </summary>
        public const string MsgDialog_Title = "温馨提示";

        /// <summary>
        /// Caption for the dialog's confirm button; MsgDialog_Cancel below is its counterpart.
        /// </summary>
        public const string MsgDialog_OK = "确定";

        public const string MsgDialog_Cancel = "取消";

        /// <summary>
        /// 实验设备管理模块
        /// </summary>
        public const string DEVICEINFOMANAGE = "实验设备信息管理";
        /// <summary>
        /// Read-only counterpart to the device information management module name above.
        /// </summary>
        public const string DEVICEINFOVIEW = "实验设备信息查看";
        /// <summary>
        /// 实验设备维修管理模块
        /// </summary>
        public const string DEVICEREPAIRRECORDMANAGE = "设备维修记录查看";
        /// <summary>
        /// Counterpart to the repair record view module: the name used for submitting a repair
        /// request.
        /// </summary>
        public const string DEVICEREPAIRRECORDADD = "设备维修申请";

        /// <summary>
        /// 实验设备借用管理模块
        /// </summary>
        public const string DeviceBorrow_Manage = "设备借用记录管理";
        /// <summary>
        /// Counterpart to borrow record management: the name used for submitting a borrow request.
        /// </summary>
        public const string DeviceBorrow_Approve = "设备借用申请";

        /// <summary>
        /// 错误提示
        /// </summary>
        public const string Error_Login = "登录失败";
        /// <summary>
        /// Each error text below pairs with one operation, named by its suffix, on users, config,
        /// devices, repairs, borrowing, bookings, labs or schedules.
        /// </summary>
        public const string Error_Register = "注册失败";
        public const string Error_LoadAllUser = "获取用户信息失败";
        public const string Error_LoadConfig = "获取配置文件失败";
        public const string Error_AddDevice = "添加设备信息失败";
        public const string Error_AddDevicePic = "添加设备图片失败";
        public const string Error_UpdateDevice = "更新设备信息失败";
        public const string Error_DeleteDevice = "删除设备信息失败";
        public const string Error_DeleteDevicePic = "删除设备图片失败";
        public const string Error_LoadDevice = "获取设备信息";
        public const string Error_LoadDevicePic = "获取设备图片信息失败";
        public const string Error_LoadDeviceType = "获取设备类型失败";
        public const string Error_LoadDeviceRepairRecord = "获取设备维修记录失败";
        public const string Error_AddRepairRecord = "添加维修记录失败";
        public const string Error_DelRepairRecord = "删除维修记录失败";
        public const string Error_UpdateRepairRecord = "更新维修记录失败";

        public const string Error_LoadBorrowRecord = "获取设备借还记录失败";
        public const string Error_AddBorrowRecord = "保存设备借还记录失败";
        public const string Error_UpdateBorrowRecord = "更新设备借还记录失败";
        public const string Error_DelBorrowRecord = "删除设备借还记录失败";

        public const string Error_AddBookingDate = "添加实验预约日期失败";
        public const string Error_LoadBookingDate = "获取实验室预约日期失败";

        public const string Error_LoadLabInfo = "获取实验室信息失败";
        public const string Error_DelLabInfo = "删除实验室信息失败";
        public const string Error_DelLabPic = "删除实验室图片失败";
        public const string Error_UpdateLabInfo = "更新实验室信息失败";
        public const string Error_AddLabInfo = "保存实验室信息失败";
        public const string Error_AddLabPic = "保存实验室图片失败";
        public const string Error_LoadLabPic = "获取实验室图片失败";
        public const string Error_LoadLabBooking = "获取实验室预约信息失败";
        public const string Error_DelLabBooking = "删除实验室信息预约失败";
        public const string Error_UpdateLabBooking = "更新实验室预约信息失败";
        public const string Error_AddLabBooking = "保存实验室预约失败";

        public const string Error_LoadSchedule = "获取实验计划表失败";
        public const string Error_DelSchedule = "删除实验计划表失败";
        public const string Error_UpdateSchedule = "更新实验计划表失败";
        public const string Error_AddSchedule = "保存实验计划表失败";
        public const string Error_LoadScheduleFile = "获取附件失败";

        /// <summary>
        /// Borrow approval has two stages, and each stage has pending, approved and refused labels.
        /// Suffix 1 is the person in charge and suffix 2 is the dean.
        /// </summary>
        public const string BorrowApplyStatus_NotYet1 = "负责人未审批";
        public const string BorrowApplyStatus_Pass1 = "负责人同意";
        public const string BorrowApplyStatus_Fail1 = "负责人拒绝";
        public const string BorrowApplyStatus_NotYet2 = "院长未审批";
        public const string BorrowApplyStatus_Pass2 = "院长同意";
        public const string BorrowApplyStatus_Fail2 = "院长拒绝";

        /// <summary>
        /// Single-stage approval labels: pending, approved, refused.
        /// </summary>
        public const string ApplyStatus_NotYet = "未审批";
        public const string ApplyStatus_Pass = "同意";
        public const string ApplyStatus_Fail = "拒绝";

        /// <summary>
        /// Device lending states in lifecycle order: 1 not lent, 2 lent out, 3 returned.
        /// </summary>
        public const string BorrowReturnStatus1 = "未借出";
        public const string BorrowReturnStatus2 = "已借出";
        public const string BorrowReturnStatus3 = "已归还";

        /// <summary>
        /// 根目录
        /// </summary>
        public static string RootDirectory
        {
            // BaseDirectory normally ends with a separator, so the paths below append to it
            // directly without adding one.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// 实验课表模板
        /// </summary>
        public static string ScheduleFilePath
        {
            // Joined with Windows backslashes, giving for example BaseDirectory +
            // Resources\FileTemplate\实验课表.xls.
            get { return RootDirectory + "Resources\\FileTemplate\\实验课表.xls"; }
        }

        /// <summary>
        /// 实验任务书模板
        /// </summary>
        public static string TeachTaskFilePath
        {
            // Same base folder as the course schedule template, but for the experiment task book
            // template.
            get { return RootDirectory + "Resources\\FileTemplate\\实验任务书.xls"; }
        }

        /// <summary>
        /// 计划表附件下载地址
        /// </summary>
        public static string DownloadFilePath
        {
            // Ends with a backslash so a caller can append a bare file name to get the download
            // target.
            get { return RootDirectory + "Resources\\DownloadFile\\"; }
        }
    }
}
