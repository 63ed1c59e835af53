/*
 * Keeps a single persistent manager that builds an ad list from a shared asset, dropping entries
 * whose bundleID matches its own, and returns one ad at random per request. It remembers the last
 * returned bundleID, so consecutive picks come from different games whenever more than one game
 * qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;

namespace SyreTo
{
    public class SandboxAdManager : MonoBehaviour
    {
        public string bundleID;
        public SyreTocriptableData data;
        public List<SandboxAdData> availableAds;
        /// <summary>
        /// Holds a bundleID, not a video name, and GetVideoAd both reads and updates it.
        /// </summary>
        public string lastPlayedVdo;

        public static SandboxAdManager Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);

                availableAds = new List<SandboxAdData>();

                // Every entry whose bundleID differs from this manager's bundleID is kept, so the
                // matching game is never offered.
                foreach (var ad in data.adData)
                {
                    if (ad.bundleID != bundleID)
                    {
                        availableAds.Add(ad);
                    }
                }
            }
            else
            {
                // The extra instance only logs an error. It is neither destroyed nor given a
                // filtered list.
                Debug.LogError("There are more than one SandboxAdManager instances!");
            }
        }

        public SandboxAdData GetVideoAd()
        {
            if (availableAds == null || availableAds.Count == 0)
            {
                return null;
            }

            //Get only the ads filtering by environment
            List<SandboxAdData> adsWithVideo = null;

            // Only ads with a store link for the current platform qualify, and every platform
            // other than Android uses iosUrl.
            if (Application.platform == RuntimePlatform.Android)
            {
                adsWithVideo = availableAds.Where(o => (!string.IsNullOrEmpty(o.androidUrl))).ToList();
            }
            else
            {
                adsWithVideo = availableAds.Where(o => !string.IsNullOrEmpty(o.iosUrl)).ToList();
            }

            if (adsWithVideo.Count == 0)
            {
                return null;
            }

            //Choose one of the ads randomly
            SandboxAdData theChoosenOne = adsWithVideo[Random.Range(0, adsWithVideo.Count)];

            //If we have more than one game choose a different one from the previous
            if (adsWithVideo.Select(o => o.bundleID).Distinct().Count() > 1)
            {
                // Redraws until the pick's game differs from the last one.
                while (lastPlayedVdo == theChoosenOne.bundleID)
                {
                    // Each draw is uniform over the filtered list. The loop can end because at
                    // least two distinct bundleIDs exist, so some entry differs from
                    // lastPlayedVdo.
                    theChoosenOne = adsWithVideo[Random.Range(0, adsWithVideo.Count)];
                }
            }


            lastPlayedVdo = theChoosenOne.bundleID;
            return theChoosenOne;



        }

    }
}
