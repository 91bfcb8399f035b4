using Norsavo.LabManageSystem.UI.Model;
using System.IO;
using System.Windows.Media.Imaging;

namespace Norsavo.LabManageSystem.UI.Common
{
    public static class ConvertHelper
    {
        /// <summary>
        /// The text of an approval status (未审批, 同意, 拒绝).
        /// </summary>
        public static string ApproveStatusConverter(int status)
        {
            return new ApproveStateSelection()[status];
        }

        public static BitmapImage ByteArrayToBitmapImage(byte[] bytes)
        {
            var image = new BitmapImage();
            using (var stream = new MemoryStream(bytes))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            return image;
        }

        public static byte[] FileToBytes(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }
    }
}
