namespace Norsavo.LabManageSystem.UI.Model
{
    /// <summary>
    /// 图片base
    /// </summary>
    public class PicBaseModel
    {
        /// <summary>
        /// 图片Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 图片的扩展名
        /// </summary>
        public string FileExtension { get; set; }

        /// <summary>
        /// 图片数据
        /// </summary>
        public byte[] ImgBytes { get; set; }

        /// <summary>
        /// 该图片是否被删除
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// 是否是新的图片
        /// </summary>
        public bool IsNew { get; set; }
    }

    /// <summary>
    /// 设备图片Model
    /// </summary>
    public class DevicePicModel : PicBaseModel
    {
        ///<summary>
        ///设备id
        ///</summary>
        public int DeviceId { get; set; }
    }
}
