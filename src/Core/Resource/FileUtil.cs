using System;
using System.IO;

namespace Core.Resource
{
    /// <summary>
    /// Paths of the read-only (shipped) directory and the write (downloaded) directory, and the file
    /// work under the write directory.
    /// </summary>
    public static class FileUtil
    {
        private static string readOnlyDirectory = string.Empty;
        private static string writeDirectory = string.Empty;

        public static void SetReadOnlyDirectory(string path)
        {
            readOnlyDirectory = path;
        }

        public static void SetWriteDirectory(string path)
        {
            writeDirectory = path;
        }

        public static string GetReadOnlyPath(string path)
        {
            return readOnlyDirectory + path;
        }

        public static string GetWritePath(string path)
        {
            return writeDirectory + path;
        }

        /// <summary>
        /// A path as WWW takes it: URLs (jar:, http:) as they are, plain paths as file:// URLs.
        /// </summary>
        public static string GetWWWPath(string path)
        {
            if (path.Contains("://"))
                return path;
            return "file://" + path;
        }

        /// <summary>
        /// The downloaded copy when there is one, else the shipped one.
        /// </summary>
        public static string GetWWWFixPath(string path)
        {
            string writePath = GetWritePath(path);
            if (File.Exists(writePath))
                return GetWWWPath(writePath);
            return GetWWWPath(GetReadOnlyPath(path));
        }

        public static bool Save(char[] content, string path)
        {
            try
            {
                string fullPath = GetWritePath(path);
                makeParentDir(fullPath);
                File.WriteAllText(fullPath, new string(content));
                return true;
            }
            catch (Exception e)
            {
                XDebug.LogError("保存失败:" + path + " " + e.Message);
                return false;
            }
        }

        public static bool Save(Stream stream, string path)
        {
            try
            {
                string fullPath = GetWritePath(path);
                makeParentDir(fullPath);
                using (FileStream file = File.Create(fullPath))
                {
                    stream.CopyTo(file);
                }
                return true;
            }
            catch (Exception e)
            {
                XDebug.LogError("保存失败:" + path + " " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes a directory of the write directory with all it holds.
        /// </summary>
        public static void deleteDirs(string dir)
        {
            string fullPath = GetWritePath(dir);
            if (Directory.Exists(fullPath))
                Directory.Delete(fullPath, true);
        }

        /// <summary>
        /// Deletes the file at the path as given.
        /// </summary>
        public static void Fremove(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        private static void makeParentDir(string fullPath)
        {
            string dir = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }
    }
}
