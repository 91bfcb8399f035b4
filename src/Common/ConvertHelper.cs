using Norsavo.LabManageSystem.UI.Model;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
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

        /// <summary>
        /// The auto-login password is saved in the config file encrypted for the current Windows user.
        /// </summary>
        public static string ProtectPsd(string psd)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(psd), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// An empty value stays empty, and a password that an earlier version saved in plain text is
        /// returned as it is; the next login saves it encrypted.
        /// </summary>
        public static string UnprotectPsd(string savedPsd)
        {
            if (string.IsNullOrEmpty(savedPsd))
                return savedPsd;
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(savedPsd), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                return savedPsd;
            }
        }
    }
}
