namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 文件信息[供下载使用]
    /// </summary>
    public class FileModel
    {
        /// <summary>
        /// 文件内容
        /// </summary>
        public byte[] FileContent { get; set; }
    }
}
