using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Core.Resource
{
    public static class Utils
    {
        /// <summary>
        /// The md5 of the stream from its position to its end, as lowercase hex.
        /// </summary>
        public static string Md5(Stream stream)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(stream);
            }
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
