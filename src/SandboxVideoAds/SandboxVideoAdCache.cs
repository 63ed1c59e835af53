/*
 * Keeps ad videos under persistentDataPath/videoAds. Init creates that folder and videoAdsTmp,
 * empties the temp folder, deletes cached files no longer named in the settings, then starts
 * downloading. Downloads run one at a time. Each one takes the first uncached video, streams it
 * into the temp folder, copies it into the cache, fires the callback and then looks for the next
 * one. GetVideoPath rejects names that resolve outside a folder. GetLocalVideoUri returns a path
 * only for a file that is already cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace SandboxVideoAds
{
    public class SandboxVideoAdCache : MonoBehaviour
    {
        const string TMP_DIR = "videoAdsTmp";
        const string DIR = "videoAds";

        /// <summary>
        /// The list reference from Init. Every other member reads it, so Init must be called first.
        /// </summary>
        private List<SandboxVideAdSetting> settings;
        private Action newVideoDownloadedCallback;

        public void Init(List<SandboxVideAdSetting> settings, Action newVideoDownloadedCallback)
        {
            this.settings = settings;
            this.newVideoDownloadedCallback = newVideoDownloadedCallback;
            
            if (!Directory.Exists(GetPath(TMP_DIR)))
            {
                Directory.CreateDirectory(GetPath(TMP_DIR));
            }

            if (!Directory.Exists(GetPath(DIR)))
            {
                Directory.CreateDirectory(GetPath(DIR));
            }

            // Files in the temp folder exist only while a download is running, so any left over
            // come from a download that was interrupted.
            CleanDirectory(GetPath(TMP_DIR));
            RemoveOutdatedVideos();
            DownloadAllNotCachedVideos();
        }

        public void DownloadAllNotCachedVideos()
        {
            // Entries with a rejected name (null path) or an existing file are skipped.
            for (int i = 0, n = settings.Count; i < n; i++)
            {
                string videoPath = GetVideoPath(DIR, settings[i].video_name);
                if (videoPath != null && !IsFileExist(videoPath))
                {
                    StartCoroutine(DownloadVideo(settings[i].video_name));
                    // Only one download is started here. DownloadVideo calls back into this method
                    // after a success, which chains the remaining videos one at a time.
                    break;
                }
            }
        }

        public string GetLocalVideoUri(string videoName)
        {
            string path = GetVideoPath(DIR, videoName);
            if (path == null)
            {
                Debug.LogError("Invalid video name " + videoName);
                return null;
            }

            if (IsFileExist(path))
            {
                Debug.Log("Video from cache " + path);
                return path;
            }

            Debug.Log("Cache is empty " + path);
            return null;
        }
        
        IEnumerator DownloadVideo(string videoName)
        {
            string tmpPath = GetVideoPath(TMP_DIR, videoName);
            string targetPath = GetVideoPath(DIR, videoName);
            if (tmpPath == null || targetPath == null)
            {
                Debug.LogError("Invalid video name " + videoName);
                yield break;
            }

            // Video files live beside video_settings.json at the manager's base URL, so
            // SandboxVideoAdManager.Instance must already be set.
            string videoUrl = SandboxVideoAdManager.Instance.remoteSettingsManager.adsSettingsUrl + videoName;
            UnityWebRequest uwr = new UnityWebRequest(videoUrl, UnityWebRequest.kHttpVerbGET);
            // The response is written straight to the temp path, so a partial file never appears
            // in the cache folder.
            uwr.downloadHandler = new DownloadHandlerFile(tmpPath);
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.LogError(uwr.error);
                uwr.Dispose();
                File.Delete(tmpPath);
                yield break;
            }
            else
            {
                uwr.Dispose();
                Debug.Log("File successfully downloaded and saved to " + tmpPath);
                // File.Copy without overwrite throws if the target exists. This download started
                // only because the target was missing.
                File.Copy(tmpPath, targetPath);
                File.Delete(tmpPath);
                newVideoDownloadedCallback();
            }
            
            // Runs only after a success. A failed video is tried again on the next Init.
            DownloadAllNotCachedVideos();
        }

        bool IsFileExist(string path)
        {
            return File.Exists(path);
        }

        void RemoveOutdatedVideos()
        {
            if (!Directory.Exists(GetPath(DIR)))
            {
                return;
            }

            var allFiles = Directory.GetFiles(GetPath(DIR));
            for (int i = 0, n = allFiles.Length; i < n; i++)
            {
                // A cached file is kept only if its file name exactly equals some entry's
                // video_name.
                if (settings.Any(item => item.video_name == Path.GetFileName(allFiles[i])) == false)
                {
                    // The entries from GetFiles are full paths, and Path.Combine returns a rooted
                    // second argument unchanged, so this deletes the listed file itself.
                    File.Delete(GetPath(allFiles[i]));
                } 
            }
        }

        public bool HasAvailableVideos()
        {
            // Any file at all counts here, even one for an ad outside the current queue.
            // ShowNextVideo still checks each ad's own file.
            return Directory.Exists(GetPath(DIR)) && Directory.GetFiles(GetPath(DIR)).Length > 0;
        }

        void CleanDirectory(string dirPath)
        {
            string[] allFiles = Directory.GetFiles(dirPath);
            foreach (string file in allFiles)
            {
                File.Delete(file);
            }
        }

        private string GetVideoPath(string dir, string videoName)
        {
            // The trailing separator is trimmed and then one is appended, so a base of videoAds
            // does not match a sibling folder such as videoAds2. A name like "../x.mp4" resolves
            // to persistentDataPath/x.mp4, fails the prefix test and yields null.
            string basePath = Path.GetFullPath(GetPath(dir)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string path = Path.GetFullPath(GetPath(dir, videoName));
            if (!path.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                return null;
            }

            return path;
        }

        private string GetPath(params string[] pathElements)
        {
            // Each element is joined with Path.Combine, and a rooted element replaces everything
            // before it.
            string result = Application.persistentDataPath;
            for (int i = 0, n = pathElements.Length; i < n; i++)
            {
                result = Path.Combine(result, pathElements[i]);
            }

            return result;
        }
    }
}
