/*
 * Fetches a promo list as JSON from the cloud settings URL and picks the first entry that matches
 * the current context and has not been seen. It downloads that entry's PNG banner into the raw
 * image and sets the animator's show flag. Activate opens the entry's link and hides the popup,
 * while Hide only clears the flag. Seen state is stored per promo name in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Branevia.hcapi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PromoPopup : MonoBehaviour
{
    [Serializable]
    public class PromoArray
    {
        [Serializable]
        public class PromoData
        {
            public string Name;
            public string Image;
            public string Link;
            public string Event;

            /// <summary>
            /// The key depends only on Name, so two entries with the same name share one seen flag.
            /// </summary>
            string PlayerPrefsKey { get { return "_HasSeenPromo@" + Name; } }
            // PlayerPrefs saved memory
            public bool HasSeenPromo
            {
                get { return PlayerPrefs.GetInt(PlayerPrefsKey, 0) > 0; }
                set { PlayerPrefs.SetInt(PlayerPrefsKey, value ? 1 : 0); }
            }
        }

        public PromoData[] PromoDatas = new PromoData[0];
    }

    static string BasePromoPath { get { return GoogleCloudSettingsProvider.Settings.Url + "/promo/"; } }
    static string PromoDataPath { get { return BasePromoPath + "promo_data.json"; } }

    public RawImage TargetRawImage;
    public Animator TargetAnimator;
    public string TargetAnimatorShowParameter = "show";

    PromoArray _currentPromoArray;
    PromoArray.PromoData _currentPromoData;

    void Start()
    {
        StartCoroutine(ReadData());
    }

    public void Hide()
    {
        TargetAnimator.SetBool(TargetAnimatorShowParameter, false);
    }

    public void Activate()
    {
        if (_currentPromoData != null && !string.IsNullOrEmpty(_currentPromoData.Link))
            Application.OpenURL(_currentPromoData.Link);
        Hide();
    }

    IEnumerator ReadData()
    {
        using (WWW www = new WWW(PromoDataPath))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }

            try
            {
                _currentPromoArray = JsonUtility.FromJson<PromoArray>(www.text);
            }
            catch (Exception e)
            {
                Debug.Log("PE:" + e.Message);
            }

            // A parse failure is logged and leaves the array null, which ends the routine without
            // a popup.
            if (_currentPromoArray == null)
                yield break;

            foreach (var promo in _currentPromoArray.PromoDatas)
            {
                // With no name, the image's file name becomes the name and therefore the
                // PlayerPrefs key; for example, Image "a/b.png" gives Name "b.png".
                if (string.IsNullOrEmpty(promo.Name))
                    promo.Name = Path.GetFileName(promo.Image);

                // Relative image paths are joined to the promo folder, and anything starting with
                // "http" is used as is.
                if (!promo.Image.StartsWith("http"))
                    promo.Image = Path.Combine(BasePromoPath, promo.Image);


                // Outside a race only "start" events qualify, and inside a race only events equal
                // to the race's city id qualify; seen entries and all other entries are skipped.
                if (StaticData.Race == null && promo.Event == "start")
                {
                    if (promo.HasSeenPromo)
                        continue;

                }
                else if (StaticData.Race != null && promo.Event == StaticData.Race.CityId)
                {
                    if (promo.HasSeenPromo)
                        continue;
                }
                else
                    continue;

                // The first qualifying entry is chosen even if its banner then fails, and the
                // routine ends after it, so at most one promo is tried per run.
                _currentPromoData = promo;
                using (WWW banner = new WWW(promo.Image))
                {
                    // Only ".png" images are fetched; any other extension reaches the break with
                    // nothing shown and the promo not marked as seen.
                    if (promo.Image.EndsWith(".png"))
                    {
                        yield return banner;

                        if (!string.IsNullOrEmpty(banner.error))
                            yield break;

                        if (banner.texture == null)
                            yield break;

                        TargetRawImage.texture = banner.texture;
                        TargetRawImage.SetNativeSize();
                        TargetAnimator.SetBool(TargetAnimatorShowParameter, true);
                        // Marked as seen only once the banner is actually showing.
                        promo.HasSeenPromo = true;
                    }
                }
                yield break;

            }
        }
    }
}
