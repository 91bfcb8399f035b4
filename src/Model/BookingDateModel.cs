using GalaSoft.MvvmLight;

namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 用途：实验室预约信息视图层模型
    /// </summary>
    public class BookingDateModel
    {
        /// <summary>
        /// 预约id
        /// </summary>
        public int BookingId { get; set; }

        /// <summary>
        /// 实验室id
        /// </summary>
        public int LabId { get; set; }

        /// <summary>
        /// 实验日期
        /// </summary>
        public string CourseDate { get; set; }

        /// <summary>
        /// 实验时间
        /// (1-4)
        /// </summary>
        public string CourseSection { get; set; }
    }
}
