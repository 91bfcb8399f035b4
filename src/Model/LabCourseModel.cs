namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 课程Model
    /// </summary>
    public class LabCourseModel
    {
        /// <summary>
        /// 课程Id
        /// </summary>
        public string CourseId { get; set; }

        /// <summary>
        /// 课程名称
        /// </summary>
        public string CourseName { get; set; }
    }
}
