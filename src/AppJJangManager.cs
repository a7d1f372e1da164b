/*
 * Gives the device a persistent identifier and starts the Nas plugin with it. Start sets the
 * static init flag that NasServerHandler checks before polling points, and ShowContent reuses the
 * identifier stored in Start.
 */
using UnityEngine;
using System;


public class AppJJangManager : MonoBehaviour
{
    public string _handlerName;

    public static bool init = false;
    private string uuid;

    public static AppJJangManager instance;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        bool setListenUserPoint = false;
        uuid = GetUniqueID();

        Nas.Plugin.Instance.init(setListenUserPoint, uuid, _handlerName);
        init = true;
    }


    /// <summary>
    /// Builds a hyphen-joined hex string from language, platform, random values and seconds since
    /// 1970-01-01 08:00 UTC, but keeps whichever value was first saved under the key, so the result
    /// stays fixed across launches.
    /// </summary>
    public static string GetUniqueID()
    {
        string key = "uuid";
        var rt = new System.DateTime(1970, 1, 1,8,0,0,System.DateTimeKind.Utc);
        double _now = (System.DateTime.UtcNow - rt).TotalSeconds;

        var result = string.Format("{0:X}", (int)Application.systemLanguage) + "-" + string.Format("{0:X}", (int)Application.platform) + "-" +
            string.Format("{0:X}", UnityEngine.Random.Range(0, 65535)) + "-" + string.Format("{0:X}", Convert.ToInt32(_now)) + "-" +
            string.Format("{0:X}", UnityEngine.Random.Range(0, 65535)) + "-" + string.Format("{0:X}", UnityEngine.Random.Range(0, 2000000000));

        if (PlayerPrefs.HasKey(key))
        {
            result = PlayerPrefs.GetString(key);
        }
        else
        {
            PlayerPrefs.SetString(key, result);
            PlayerPrefs.Save();
        }

        return result;
    }

    public void ShowContent()
    {
        Nas.Plugin.Instance.open(uuid);
    }
}
