using System.Collections.Generic;

namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 实验室列表
    /// </summary>
    public class LabListModel
    {
        /// <summary>
        /// 实验室列表
        /// </summary>
        public List<LabModel> Data { get; set; }
    }
}
