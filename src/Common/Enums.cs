namespace Norsavo.LabManageSystem.UI.Common
{
    /// <summary>
    /// 详情窗口的显示状态
    /// </summary>
    public enum DetailViewStatus
    {
        Apply,
        Approve,
        View
    }

    /// <summary>
    /// 借用记录窗口的显示状态
    /// </summary>
    public enum BorrowViewStatus
    {
        Apply,
        Edit,
        View,
        Approve,
        GiveBack
    }

    public enum PictureType
    {
        Lab,
        Device
    }

    /// <summary>
    /// 用户类型，值为服务端的用户类型编号
    /// </summary>
    public enum UserTypeEnum
    {
        Admin = 0,
        LabTeacher = 1,
        Teacher = 2,
        Student = 3
    }

    /// <summary>
    /// 新建排课 or 更新排课
    /// </summary>
    public enum ScheduleType
    {
        New,
        Update
    }
}
