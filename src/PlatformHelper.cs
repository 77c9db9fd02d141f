/*
 * Helper object that survives scene loads. Awake gets the current Android activity through
 * UnityPlayer, and Start starts Partytrack. Instance finds the object named PlatformHelper on
 * first access. ReStartGame shuts down the socket, unloads bundles, destroys all GameObjects
 * except this one and StoveSDKListenerObject, clears StoveGameListener.Instance and reloads scene
 * 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlatformHelper : MonoBehaviour
{
    public string ClientVersion = "1.0.2";

    private static PlatformHelper instance;

    public static PlatformHelper Instance
    {
        get
        {
            // The first access needs a GameObject named PlatformHelper in the scene. The result is
            // cached after that.
            if (instance == null)
            {
                instance = GameObject.Find("PlatformHelper").GetComponent<PlatformHelper>();
            }
            return instance;
        }
    }

    static string MAT_ADVERTISER_ID = "MAT_ADVERTISER_ID";
    static string MAT_CONVERSION_KEY = "MAT_CONVERSION_KEY";

    static string androidJavaClassName = "com.unity3d.player.UnityPlayer";

    AndroidJavaClass _androidJavaClass;
    AndroidJavaObject _androidInstance;

    private bool isMatInit = false;
    private bool isTAInit = false;

    public bool isStarted = false;

    public System.Text.UTF8Encoding _encoding = new System.Text.UTF8Encoding();

    void Awake()
    {
        _androidJavaClass = new AndroidJavaClass(androidJavaClassName);
        if (_androidJavaClass != null)
        {
            // Later calls such as InitCashSlide pass this activity to Java.
            _androidInstance = _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationPause(bool pauseStatus)
    {          
    }

    IEnumerator Start()
    {
        Partytrack.start(0, "PARTYTRACK_APP_KEY");
        Partytrack.openDebugInfo();
        isStarted = true;
        yield break;
    }

    public void InitCashSlide()
    {     
        AndroidJavaClass _plugin = new AndroidJavaClass("com.evlerel.SKCOH.UnityPlayerNativeActivity");
        if(_plugin != null)
        {
            _plugin.CallStatic("InitCashSlide", _androidInstance);
        }
    }
    
    public static int GetBuildVersion()
    {
        int buildVersion = 300;
        return buildVersion;
    }

    public static bool IsInternetOk()
    {
        return true;
    }
    
    public static void Logout()
    {
        StoveGameListener.Instance.StoveLogout();
    }

    public void ReStartGame()
    {
        ClientSocket.Instance.Shutdown();
        if(ResourceManager.Instance._bUseBundle)
        {
            ResourceManager.Instance.BunndleUnload();
        }
        // FindObjectsOfType returns only active objects. Unity carries out Destroy at the end of
        // the frame, so the scene reload below starts from the first scene with only the kept
        // objects.
        object[] objArray = (object[])GameObject.FindObjectsOfType(typeof(GameObject));
        for(int i = 0; i < objArray.Length; ++i)
        {
            GameObject gameObject = (GameObject)objArray[i];
            // The object named StoveSDKListenerObject is skipped by name and survives the restart.
            if (gameObject.gameObject.name.Equals("StoveSDKListenerObject")) continue;
            if(this.gameObject != gameObject)
            {
                Destroy(gameObject);
            }
        }

        if (StoveGameListener.Instance != null)
        {
            StoveGameListener.Instance = null;
        }
        Destroy(this.gameObject);

        // Loads scene index 0 of the build settings.
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Runs only when _isTellanor is false and user data is loaded. It builds a level entry and
    /// logs the level.
    /// </summary>
    public void SendHSPUserLevel(string sendType)
    {
        if (ClientSocket.Instance != null && UserInfo.Instance != null
               && UserInfo.Instance.UserInfoData != null && !ClientSocket.Instance._isTellanor)
        {
            //유저의 정보를 넣어줌. 
            Dictionary<string, string> bipKeyValue = new Dictionary<string, string>();
            bipKeyValue.Add("level", UserInfo.Instance.UserInfoData.accountInfo.level.ToString());

            Debug.LogError(string.Format("HSPBip Report Level : {0}", UserInfo.Instance.UserInfoData.accountInfo.level.ToString()));
        }
    }
}
