using System.Collections.Generic;

namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 设备列表Model
    /// </summary>
    public class DeviceListModel
    {
        ///<summary>
        ///设备列表
        ///</summary>
        public List<DeviceModel> Data { get; set; }
    }
}
