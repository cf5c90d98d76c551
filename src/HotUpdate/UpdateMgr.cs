/*
 * Runs the resource hot update before the game starts and reports each stage through a progress
 * callback. startUpdate chains the steps through callbacks. check_install clears writable copies
 * when the bundled version text changes. check_version gets the minimum client version, the remote
 * version and the file list, and compares them with the local ones. update_list then downloads the
 * changed files over parallel chains. Each finished file is recorded in newVersionList, which
 * saveChangeNewVersionList writes back with the remote number after every file succeeds. The
 * completion callback is called only on that success or when no update is needed; problems are
 * reported as NotNetwork, UploadLua or ReInstall.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;
using XHttp;
using Core.Resource;
using Core;
using System;

namespace HotUpdate
{
    /// <summary>
    /// JsonUtility shape of version_file_list.json, both for the remote list and for the saved
    /// local one.
    /// </summary>
    [System.Serializable]
    public class VersionList
    {
        public VersionItem[] version_list;
    }

    /// <summary>
    /// m is appended to the download URL and must equal the MD5 of the downloaded bytes, and s is
    /// summed into the total and scales download progress.
    /// </summary>
    [System.Serializable]
    public class VersionItem
    {
        public string n;//name
        public string m;//md5
        public int s;//size
    }


    public class UpdateMgr : PersistentSingleton<UpdateMgr>
    {
        /// <summary>
        /// Number of download chains update_list starts; each chain requests the next file when its
        /// current one ends.
        /// </summary>
        private int DOWN_CHANEL_MAX = 2;

        /// <summary>
        /// Map from name to item for files known to be current. compare_version_list seeds it with
        /// the local list, and each successful download then adds its item.
        /// </summary>
        private Dictionary<string, VersionItem> newVersionList = new Dictionary<string, VersionItem>();



        private int curent_down_chanel = 0;

        /// <summary>
        /// Last index handed out, shared by all chains, so each next_down call claims a different
        /// item.
        /// </summary>
        private int down_index = -1;


        /// <summary>
        /// Remote number, kept until saveChangeNewVersionList writes it to v/version.txt.
        /// </summary>
        private int remote_version = 0;
        private int total_file_num = 0;
        private int cur_file_num = 0;
        private int fail_file_num = 0;

        private long total_file_size = 0;
        private long cur_file_size = 0;


        private System.Action<PROGRESS_TAG, long[]> _onProgressCallBack;



        /// <summary>
        /// Bytes received per file name; every progress event sums these values into cur_file_size.
        /// </summary>
        private Dictionary<string, long> updateSizeMap = new Dictionary<string, long>();

        private List<VersionItem> updateList;


        /// <summary>
        /// Appends a 14-digit yyyyMMddHHmmss stamp of local time, so each repeated request gets a
        /// distinct URL.
        /// </summary>
        private string getUrlTimeVersion()
        {
            string now_ver = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
            return "?v=" + now_ver;
        }

        /// <summary>
        /// Order: install check, CheckVersioning, then version check. If files differ,
        /// UpdateListing is reported, the files are downloaded, the new list is saved, and only
        /// then is UpdateOk sent.
        /// </summary>
        public void startUpdate(System.Action<PROGRESS_TAG, long[]> onProgressCallBack, System.Action<PROGRESS_TAG> onCompleteCallBack)
        {
            _onProgressCallBack = onProgressCallBack;

            check_install(() =>
                {
                    _onProgressCallBack(PROGRESS_TAG.CheckVersioning, null);
                    check_version((bool needUpdate) =>
                        {
                            if (!needUpdate)
                            {
                                XDebug.Log("不需要更新。。。");

                                onCompleteCallBack(PROGRESS_TAG.UpdateOk);
                            }
                            else
                            {
                                _onProgressCallBack(PROGRESS_TAG.UpdateListing, null);
                                update_list(()=>
                                    {

                                        saveChangeNewVersionList();
                                        onCompleteCallBack(PROGRESS_TAG.UpdateOk);
                                    }
                                );
                            }
                        }
                    );
                }
            );
        }

        /// <summary>
        /// Returns true only when localV is lower than miniV, comparing up to three dot-separated
        /// numbers and treating missing parts as 0. For example, "1.2" against "1.2.1" compares
        /// 1=1, 2=2, then 0&lt;1, so it returns true; equal versions return false. A non-numeric
        /// part makes int.Parse throw.
        /// </summary>
        private bool compareCSharpVersion(string localV, string miniV)
        {
            XDebug.Log(localV + " ——  " + miniV);
            string[] l_version = localV.Split('.');
            string[] m_version = miniV.Split('.');
            int[] l_ver = {
                0, 0, 0
            };
            int[] m_ver = {
                0, 0, 0
            };
            for (int i = 0; i < 3; ++i)
            {
                if (l_version.Length > i)
                    l_ver[i] = int.Parse(l_version[i]);
                else
                    l_ver[i] = 0;

                if (m_version.Length > i)
                    m_ver[i] = int.Parse(m_version[i]);
                else
                    m_ver[i] = 0;

                if (l_ver[ i ] < m_ver[ i ])
                    return true;
                else if (l_ver[ i ] > m_ver[ i ])
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Compares the bundled v/version.txt with _inst in the writable directory. If _inst is
        /// missing or differs ordinally, the platform, brarevel and v folders there are deleted and
        /// _inst is rewritten. This means files left from an earlier install cannot override the
        /// bundled ones through loader. checkCallback runs on both paths.
        /// </summary>
        private void check_install(System.Action checkCallback)
        {
            string instPath = FileUtil.GetWritePath("_inst");
            FileHandleSample.Instance.readFileStringAboutReadOnly("v/version.txt", (object ver) =>
                {

                    if (File.Exists(instPath))
                    {
                        XDebug.Log("读出安装版本号");
                        FileHandleSample.Instance.readFileStringAboutWrite("_inst", (object instVer) =>
                            {
                                XDebug.Log("版本ver, instVer：" + ver + " - " + instVer);
                                if (string.Compare(ver.ToString(), instVer.ToString(), StringComparison.Ordinal) != 0)
                                {
                                    FileUtil.deleteDirs(AppConst.getSystemType());
                                    FileUtil.deleteDirs("brarevel");
                                    FileUtil.deleteDirs("v");

                                    string str_inst_ver = (string)ver;
                                    FileUtil.Save(str_inst_ver.ToCharArray(), "_inst");
                                    XDebug.Log("可写目录版本清理，直接写入安装版本号");
                                }

                                checkCallback();
                            }
                        );
                    }
                    else
                    {
                        FileUtil.deleteDirs(AppConst.getSystemType());
                        FileUtil.deleteDirs("brarevel");
                        FileUtil.deleteDirs("v");

                        string str_inst_ver = (string)ver;
                        XDebug.Log("版本v：" + str_inst_ver);
                        FileUtil.Save(str_inst_ver.ToCharArray(), "_inst");
                        XDebug.Log("可写目录版本清理，直接写入安装版本号");
                        checkCallback();
                    }
                }
            );
        }



        /// <summary>
        /// Equal version numbers mean no update, and the lists are not compared. Otherwise only the
        /// list diff decides, so a changed number with identical hashes still reports no update.
        /// remote_version is stored first so a later save can write it.
        /// </summary>
        private void check_version(System.Action<bool> checkCallBack)
        {

            remoteVersion((int r_ver, VersionList r_list) =>
                {
                    remote_version = r_ver;
                    StartCoroutine(LocalVersion((int l_ver, VersionList l_list) =>
                            {

                                XDebug.Log("远程：" + r_ver.ToString() + r_ver.GetType());
                                XDebug.Log("本地：" + l_ver.ToString() + l_ver.GetType());
                                XDebug.Log("是否相等：" + (r_ver == l_ver).ToString());
                                if (r_ver == l_ver)
                                {
                                    checkCallBack(false); 
                                }
                                else
                                {
                                    updateList = compare_version_list(r_list, l_list);

                                    if (updateList.Count > 0)
                                    {
                                        checkCallBack(true); 
                                    }
                                    else
                                    {
                                        checkCallBack(false); 
                                    }
                                }
                            }
                            )
                        );
                }
            );
        }

        /// <summary>
        /// Sums item sizes into the total, then starts DOWN_CHANEL_MAX chains. With 5 files and 2
        /// chains, files 0 and 1 start first, and each finished file pulls in the next index.
        /// </summary>
        private void update_list(System.Action updateCallBack)
        {
            total_file_num = updateList.Count;

            foreach (VersionItem item in updateList)
            {
                total_file_size += item.s;
            }
            XDebug.Log("需要更新，数量:" + total_file_num + "  ，大小：" + total_file_size);
            for (int i = 0; i < DOWN_CHANEL_MAX; ++i)
            {
                next_down(updateCallBack);
            }
        }

        /// <summary>
        /// Claims the next index, and a chain stops once down_index passes the last file.
        /// Completion is counted by cur_file_num, so updateCallBack fires once, from whichever
        /// chain finishes the last file. If successes plus failures reach the total with any
        /// failure, NotNetwork is reported instead.
        /// </summary>
        private void next_down(System.Action updateCallBack)
        {
            if (curent_down_chanel >= DOWN_CHANEL_MAX)
            {
                return;
            }

            down_index++;
            if (down_index >= total_file_num)
            {
                XDebug.Log("已经下载完了down_index：" + down_index + "  -  total_file_num：" + total_file_num);
                return;
            }
            // The same array is refilled after the download succeeds and sent again.
            long[] pre = {
                cur_file_num, total_file_num
            };
            _onProgressCallBack(PROGRESS_TAG.UpdateListing, pre);

            VersionItem item = updateList[down_index];
            http_down(AppConst.UpdateResUrl, item, () =>
                {
                    newVersionList[item.n] = item;

                    cur_file_num++;
                    pre[0] = cur_file_num;
                    pre[1] = total_file_num;
                    _onProgressCallBack(PROGRESS_TAG.UpdateListing, pre);

                    if (cur_file_num == total_file_num)
                    {
                        XDebug.Log("全部资源更新完成！"); 
                        updateCallBack();
                    }
                    else if (cur_file_num + fail_file_num == total_file_num)
                    {
                        _onProgressCallBack(PROGRESS_TAG.NotNetwork, null);
                    }
                    else
                    {
                        next_down(updateCallBack);
                    }

                }
                , (DownloadInfo info) =>
                {
                    // A failed file ends the update with the network tip once every file is tried;
                    // nothing is saved as current, so the next start downloads it again.
                    fail_file_num++;
                    if (cur_file_num + fail_file_num == total_file_num)
                        _onProgressCallBack(PROGRESS_TAG.NotNetwork, null);
                    else
                        next_down(updateCallBack);
                    XDebug.LogError("更新文件失败：" + item.n);

                }, (RequestState req, long currentSize, long totalSize) =>
                {

                    // Keyed by name, so repeated events for one file replace its entry instead of
                    // adding to it. The total is rebuilt from all entries, so 300 and 500 bytes
                    // give 800.
                    updateSizeMap[item.n] = currentSize;
                    cur_file_size = 0;
                    foreach (long size in updateSizeMap.Values)
                    {
                        cur_file_size += size;
                    }
                    
                    long[] pre2 = {
                        cur_file_size, total_file_size
                    };
                   
                    _onProgressCallBack(PROGRESS_TAG.UpdatePregress, pre2);
                }
            );
        }

        /// <summary>
        /// Returns remote files that are missing locally or have a different md5; files found only
        /// in the local list stay in the map. Because newVersionList becomes the local map, the
        /// saved list holds unchanged local entries plus the downloaded ones.
        /// </summary>
        private List<VersionItem> compare_version_list(VersionList r_list, VersionList l_list)
        {
            Dictionary<string, VersionItem> l_dict = new Dictionary<string, VersionItem>();
            List<VersionItem> u_list = new List<VersionItem>();

            foreach (VersionItem item_l in l_list.version_list)
            {
                l_dict[item_l.n] = item_l;
            }

            foreach (VersionItem item_r in r_list.version_list)
            {
                if (l_dict.ContainsKey(item_r.n))
                {
                    if (string.Compare(item_r.m, l_dict[item_r.n].m) == 0)
                        continue;
                }
                //即增加，也更新
                u_list.Add(item_r);
            }

            newVersionList = l_dict;

            return u_list;
        }

        /// <summary>
        /// Reads both local files through GetWWWFixPath. An empty version text leaves -1, and an
        /// empty list text gives zero items, so every remote file counts as new. A non-numeric
        /// version text makes int.Parse throw.
        /// </summary>
        IEnumerator LocalVersion(System.Action<int, VersionList> callback)
        {
            int temp_l_version = -1;
            VersionList temp_l_list = null;
            string ver_url = FileUtil.GetWWWFixPath("v/version.txt");
            WWW loader = new WWW(ver_url);
            yield return loader;
            if (loader.text != null && string.Compare(loader.text, string.Empty, StringComparison.Ordinal) != 0)
            {
                temp_l_version = int.Parse(loader.text);
            }

            string list_url = FileUtil.GetWWWFixPath("v/version_file_list.json");
            WWW list_loader = new WWW(list_url);
            yield return list_loader;
            if (list_loader.text != null && string.Compare(list_loader.text, string.Empty, StringComparison.Ordinal) != 0)
            {
                temp_l_list = JsonUtility.FromJson<VersionList>(list_loader.text);
            }
            else
            {
                temp_l_list = new VersionList();
                temp_l_list.version_list = new VersionItem[0]{
                };
            }

            callback(temp_l_version, temp_l_list);
        }

        /// <summary>
        /// Fetches v/mini.txt into AppConst.miniVersion. "100" always reports UploadLua, and "200"
        /// continues only when the app version is "0.0.1", otherwise it reports UploadLua. Any
        /// other value continues unless the app version is lower, which reports ReInstall. callback
        /// runs only on the continuing paths.
        /// </summary>
        private void checkRemoteCsharpVersion(System.Action callback)
        {

            System.Action<string> verOnSuccess = (string result) =>
                {
                    XDebug.Log("最需求低版本：：：：：" + result);
                    AppConst.miniVersion = result;
                    if (result == "100")
                    {
                        _onProgressCallBack(PROGRESS_TAG.UploadLua, null);
                    }
                    else if (result == "200")
                    {
                        if (UnityEngine.Application.version == "0.0.1")
                        {
                            callback();
                        }
                        else
                        {
                            _onProgressCallBack(PROGRESS_TAG.UploadLua, null);
                        }
                    }
                    else 
                    {
                        if (compareCSharpVersion(Application.version, result))
                        {
                            _onProgressCallBack(PROGRESS_TAG.ReInstall, null);
                        }
                        else
                        {
                            callback();
                        }
                    }
                };

            // Declared before it is assigned so the lambda can pass itself to http_get. Each
            // failure reports NotNetwork and requests mini.txt again at once, with no limit on
            // attempts.
            System.Action<int> verOnError = null;
            verOnError = (int error_state)  =>
                {
                    Debug.Log("mini.txt:::" + error_state);
                    _onProgressCallBack(PROGRESS_TAG.NotNetwork, null);
                    http_get(AppConst.UpdateResUrl, "v/mini.txt", verOnSuccess, verOnError);


                };
            http_get(AppConst.UpdateResUrl, "v/mini.txt", verOnSuccess, verOnError);

        }

        /// <summary>
        /// Runs only after the minimum version check continues. It fetches v/version.txt and then
        /// v/version_file_list.json and passes both to callback. A failure of either reports
        /// NotNetwork and ends the chain.
        /// </summary>
        private void remoteVersion(System.Action<int, VersionList> callback)
        {
            checkRemoteCsharpVersion(()=>
                {
                    int temp_remote_version = -1;
                    VersionList temp_remote_list = null;

                    System.Action<string> verOnSuccess = (string result) =>
                        {
                            temp_remote_version = int.Parse(result);
                            http_get(AppConst.UpdateResUrl, "v/version_file_list.json", (string result_list) =>
                                {
                                    temp_remote_list = JsonUtility.FromJson<VersionList>(result_list);
                                    callback(temp_remote_version, temp_remote_list);

                                }
                                , (int info) => _onProgressCallBack(PROGRESS_TAG.NotNetwork, null)

                            );

                        };

                    System.Action<int> verOnError = (int info) =>
                        {
                            Debug.Log("下载失败version.txt:::" + info);
                            _onProgressCallBack(PROGRESS_TAG.NotNetwork, null);
                        };
                    http_get(AppConst.UpdateResUrl, "v/version.txt", verOnSuccess, verOnError);



                                                });





        }

        /// <summary>
        /// Writes the list before the number. Since check_version looks at the number first, a new
        /// number only appears after every file succeeded and the list is on disk.
        /// </summary>
        private void saveChangeNewVersionList()
        {
            VersionList vl = new VersionList();
            VersionItem[] _vl = new VersionItem[newVersionList.Values.Count];

            int i = 0;

            foreach (VersionItem item in newVersionList.Values)
            {
                _vl[i] = item;
                i++;
            }

            vl.version_list = _vl;

            string ext_str = UnityEngine.JsonUtility.ToJson(vl);

            FileUtil.Save(ext_str.ToCharArray(), "v/version_file_list.json");

            FileUtil.Save((remote_version.ToString().ToCharArray()), "v/version.txt");
        }

        /// <summary>
        /// GETs uri + filePath with the time stamp and decodes the body as UTF-8. info travels as
        /// userData so the error path can log the file path, and onError may be null.
        /// </summary>
        private void http_get(string uri, string filePath, System.Action<string> onSuccess, System.Action<int> onError)
        {
            DownloadInfo info = new DownloadInfo();
            info.uri = uri;
            info.filePath = filePath;
            info.url = uri + filePath;
            HttpRequestManager.GetInstance().Get(info.url + getUrlTimeVersion(), (RequestState req) =>
                {
                    MemoryStream stream = new MemoryStream(req.bytes.ToArray());
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    string text = reader.ReadToEnd();
                    onSuccess(text);
                }
            , (RequestState req) =>
                {   
                    DownloadInfo info_p = (DownloadInfo)req.userData;
                    Debug.Log("下载失败" + info_p.filePath + "   错误状态：" + req.status + " ");
                    if (onError != null)
                        onError(req.status);
                }
            , null, info
            );
        }

        /// <summary>
        /// Resolves relativePath against the persistent data directory plus a separator and accepts
        /// it only if the result still starts with that prefix. For example, "../x" climbs out and
        /// is rejected; any path exception also returns false.
        /// </summary>
        private static bool isInsideWriteDir(string relativePath)
        {
            try
            {
                string baseDir = Path.GetFullPath(Application.persistentDataPath);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                    baseDir += Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Path.Combine(baseDir, relativePath));
                return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Requests uri + name + md5, so each file version has its own URL. The body is hashed, and
        /// the save path is the name with the md5 removed. The file is saved only when that path
        /// stays inside the write directory and the hash matches. A bad path, a wrong hash or a
        /// failed save all call onError.
        /// </summary>
        private void http_down(string uri, VersionItem item, System.Action onSuccess, System.Action<DownloadInfo> onError, System.Action<RequestState, long, long> onProgress)
        {
            DownloadInfo info = new DownloadInfo();
            info.md5 = item.m;
            info.uri = uri;
            info.filePath = item.n;
            info.url = uri + item.n + item.m;
            info.contentSize = item.s;

            HttpRequestManager.GetInstance().Get(info.url + getUrlTimeVersion(), (RequestState req) =>
                {
                    DownloadInfo info_p = (DownloadInfo)req.userData;

                    MemoryStream stream = new MemoryStream();
                    stream.Write(req.bytes.ToArray(), 0, req.bytes.Count);
                    stream.Position = 0;
                    // The bytes now live in the stream, so the request buffer can be cleared.
                    req.bytes.Clear();
                    string md5 = Utils.Md5(stream);

                    string savePath = info_p.filePath.Replace(info_p.md5, string.Empty);
                    if (!isInsideWriteDir(savePath))
                    {
                        stream.Close();
                        Debug.Log("下载文件路径无效:" + info_p.filePath);
                        onError(info_p);
                    }
                    else if (string.Compare(md5, info_p.md5, StringComparison.Ordinal) == 0)
                    {
                        stream.Position = 0;
                        bool saved = FileUtil.Save(stream, savePath);
                        stream.Close();
                        if (saved)
                            onSuccess();
                        else
                            onError(info_p);
                    }
                    else
                    {
                        Debug.Log("下载文件被破坏:" + info_p.filePath);
                        onError(info_p);
                    }



                }
            , (RequestState req) =>
                {
                    DownloadInfo info_p = (DownloadInfo)req.userData;
                    Debug.Log("下载失败:" + info_p.filePath);
                    onError(info_p);
                }
            , (RequestState req, int down, long current, long total) =>
                {

                    if (req.wwwResponse != null)
                    {
                        DownloadInfo info_p = (DownloadInfo)req.userData;
                        // Scales the request's 0 to 1 progress by the listed size and caps it
                        // there, so 0.25 of 4000 bytes reports 1000.
                        long curPrg = (long)(info_p.contentSize * req.wwwResponse.progress);
                        if (curPrg > info_p.contentSize)
                            curPrg = info_p.contentSize;
                        onProgress(req, curPrg, info_p.contentSize);
                    }
                }
            , info
            );
        }
    }
}
