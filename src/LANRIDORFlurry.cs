/*
 * Wraps Flurry analytics behind a find-or-create singleton: Awake fetches the Flurry singleton,
 * reads the Android key and starts a session, and Start logs an init event. The public p* methods
 * log events whose parameters are built from their string arguments, and the timed-event pair must
 * be called with the same name.
 */
using Analytics;
using GBNAPI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    private static LANRIDORFlurry _instance;
    private string _androidGooglePlayApiKey = string.Empty;
    private string _iosFreeApiKey = string.Empty;

    #region STATIC
    /// <summary>
    /// Unlike MonoSingleton, a created container here is not marked DontDestroyOnLoad.
    /// </summary>
    public static LANRIDORFlurry Instance
    {
        get{
            if( _instance == null )
            {
                _instance = FindObjectOfType<LANRIDORFlurry>();
                if( _instance == null )
                {
                    GameObject container = new GameObject( "LANRIDORFlurry" );
                    _instance = container.AddComponent<LANRIDORFlurry>();
                }
            }
            return _instance;
        }
    }
    #endregion

    #region UNITY METHODs
    private string appname;

    private void Awake()
    {
        var flurry = MonoSingleton<Flurry>.Instance;

        // Only the Android key is assigned in this class; the iOS key keeps its empty initial
        // value.
        _androidGooglePlayApiKey = SDKInfo.GetKey( "flurrykey" );
        if( string.IsNullOrEmpty( _iosFreeApiKey ) && string.IsNullOrEmpty( _androidGooglePlayApiKey ) )
        {
            // Returning early skips the session start and leaves appname null, so Start's message
            // then ends with nothing after "for ".
            return;
        }

        flurry.SetLogLevel(LogLevel.All);
        FlurryAndroid.SetCaptureUncaughtExceptions(false);
        flurry.StartSession( _iosFreeApiKey, _androidGooglePlayApiKey );

        appname = CompanyInfo.bundleIdentifier;
        var bundleId = appname.Split( new char[]{'.'} );
        // Keeps the third dot-separated segment of the bundle identifier, so "com.example.cakes"
        // gives "cakes "; the identifier needs at least three segments.
        appname = bundleId[2];
        appname += " ";
    }

    public bool CheckFlurrySession(){
        return FlurryAndroid.IsSessionActive();
    }
    
    public void pSetEventNameKeyVal (string name,string key, string val)
    {
        MonoSingleton<Flurry>.Instance.LogEvent ( name, new Dictionary<string, string>
        { { key , val}  });
    }

    public void pSetEventKeyVal (string key, string val)
    {
        // The key doubles as the event name.
        MonoSingleton<Flurry>.Instance.LogEvent ( key, new Dictionary<string, string>
        { { key , val}  });
    }

    public void pSetEventStr (string str)
    {
        // The string is used as event name, parameter key and parameter value.
        MonoSingleton<Flurry>.Instance.LogEvent ( str, new Dictionary<string, string>
        { { str , str}  });
    }
    public void pBeginTimedEvent(string str)
    {
        MonoSingleton<Flurry>.Instance.BeginLogEvent(str);
    }
    public void pEndTimedEvent(string str)
    {
        MonoSingleton<Flurry>.Instance.EndLogEvent(str);
    }
    void Start()
    {
        FlurryAndroid.SetLogEnabled(true);
        pSetEventStr("Init Flurry for " + appname);
    }
    #endregion

    #region Debug Utility
    [System.Diagnostics.Conditional( "UNITY_EDITOR" )]
    private void Assert( bool condition, string message, UnityEngine.Object context )
    {
        if( condition )      //if the condition is true, then we are good.
        {
            return;
        }
        Debug.LogError( message, context );
    }

    [System.Diagnostics.Conditional( "UNITY_EDITOR" )]
    private void AssertNotNull( System.Object target, string message, UnityEngine.Object context )
    {
    }
    #endregion
}
