namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// CourseId is a string, so a cooperative experiment can carry null.
    /// </summary>
    public class LabExperimentModel
    {
        /// <summary>
        /// 课程名称
        /// </summary>
        public string ExperimentName { get; set; }
        
        /// <summary>
        /// 课程Id,合作实验时 CourseId为空
        /// </summary>
        public string CourseId { get; set; }
    }
}
