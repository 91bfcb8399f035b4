namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 配置Model
    /// </summary>
    public class ConfigModel
    {
        /// <summary>
        /// 配置项
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 配置值
        /// </summary>
        public string Value { get; set; }
    }
}
