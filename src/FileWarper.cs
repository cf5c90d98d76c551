/*
 * Static wrappers, callable from Lua, for resolving write paths, creating directories and deleting
 * files through FileUtil.
 */
using UnityEngine;
using Core.Resource;
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class FileWarper {

    public static string getWritePath(string filePath) {
        return FileUtil.GetWritePath(filePath);
    }

    /// <summary>
    /// Directory.CreateDirectory also creates any missing parent directories of the resolved path.
    /// </summary>
    public static void createDir(string dirPath) {
        string path = FileUtil.GetWritePath(dirPath);
        if (System.IO.Directory.Exists(path) == false) {
            System.IO.Directory.CreateDirectory(path);
        }
    }

    public static void deleteFile(string filePath) {
        FileUtil.Fremove(filePath);
    }
}
