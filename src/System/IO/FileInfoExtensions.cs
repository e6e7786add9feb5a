/*
 * Computes a file's MD5 hash, streaming files over 10 MiB and reading smaller ones whole into
 * memory.
 */
using System.Security.Cryptography;

namespace System.IO
{
    public static class FileInfoExtensions
    {
        /// <summary>
        /// 获取较大文件的MD5值。
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static byte[] GetMD5ForLargeFile(this FileInfo fi)
        {
            // FileShare.ReadWrite lets the hash be read while another process has the file open
            // for writing.
            using (MD5 md5 = new MD5CryptoServiceProvider())
            using (FileStream fs = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return md5.ComputeHash(fs);
            }
        }
        /// <summary>
        /// 获取较小文件的MD5值。
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static byte[] GetMD5ForSmallFile(this FileInfo fi)
        {
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                // Loads the whole file into one byte array before hashing.
                return md5.ComputeHash(File.ReadAllBytes(fi.FullName));
            }
        }

        /// <summary>
        /// 根据文件大小,自动选择方法,获取MD5值
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static byte[] GetMD5(this FileInfo fi)
        {
            // 小于10M的文件用ReadAllBytes读取效率较高
            if (fi.Length > 10 * 1024 * 1024)
            {
                // Taken only above 10485760 bytes, so a file of exactly 10 MiB goes to the
                // whole-file path.
                return fi.GetMD5ForLargeFile();
            }
            else
            {
                return fi.GetMD5ForSmallFile();
            }
        }
    }
}
