using System.IO;

namespace Norsavo.LabManageSystem.UI.Common
{
    public static class FileHelper
    {
        /// <summary>
        /// Writes the bytes to the path, creating its folder where needed.
        /// </summary>
        public static void SaveFile(string filePath, byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllBytes(filePath, bytes);
        }

        /// <summary>
        /// Reads the file; throws while another program holds it open.
        /// </summary>
        public static byte[] GetFile(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                var bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                return bytes;
            }
        }
    }
}
