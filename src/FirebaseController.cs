/*
 * Starts Firebase for the game on a GameObject that RequireComponent forces to carry RemoteConfig,
 * Analytics and Messaging; Awake exposes these through static fields. Start schedules
 * InitializeFirebase 0.9 s later only when PlayerPrefs holds GDPRComply as 1. InitializeFirebase
 * runs the SDK dependency check. On Available it sets firebaseInitialized and raises
 * OnFirebaseInitializedEvent, which Analytics and Messaging wait on. SetRemoteConfigServiceReady
 * raises the second event whenever it is called.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(RemoteConfig))]
[RequireComponent(typeof(Analytics))]
[RequireComponent(typeof(Messaging))]
public class FirebaseController : MonoBehaviour
{
    public static FirebaseController Instance;

    [HideInInspector]
    public static RemoteConfig remoteConfig;
    [HideInInspector]
    public static Analytics analytics;
    [HideInInspector]
    public static Messaging messaging;

    // Firebase dependency
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    public bool firebaseInitialized = false;

    public static event System.Action OnFirebaseInitializedEvent;
    public static event System.Action OnFirebaseRemoteConfigServiceReady;

    void Awake()
    {
        Instance = this;
        remoteConfig = GetComponent<RemoteConfig>();
        analytics = GetComponent<Analytics>();
        messaging = GetComponent<Messaging>();
    }

    void Start()
    {
        // GetInt returns 0 for a missing key, so with no stored consent nothing starts here;
        // InitializeFirebase stays public so it can be called later.
        if (PlayerPrefs.GetInt("GDPRComply") == 1 && !firebaseInitialized)
        {
            Invoke("InitializeFirebase", 0.9f);
        }

    }

    public void InitializeFirebase()
    {
        if (!firebaseInitialized)
        {
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = task.Result;
                // Any other status leaves firebaseInitialized false and raises no event, so the
                // guarded Analytics helpers keep dropping events.
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    // Set a flag here indicating that Firebase is ready to use by your
                    // application.   
                    firebaseInitialized = true;

                    if (OnFirebaseInitializedEvent != null)
                    {
                        OnFirebaseInitializedEvent();
                    }

                    var app = Firebase.FirebaseApp.DefaultInstance;
                    Debug.LogError("Firebase : crash runnnnnnn");
                    Firebase.FirebaseApp.LogLevel = Firebase.LogLevel.Debug;
                }
                else
                {
                    Debug.Log(System.String.Format(
                      "Firebase Analytics : Could not resolve all Firebase dependencies: " + dependencyStatus));
                    // Firebase Unity SDK is not safe to use here.
                }
            });
        }

    }

    public void SetRemoteConfigServiceReady()
    {
        if (OnFirebaseRemoteConfigServiceReady != null)
            OnFirebaseRemoteConfigServiceReady();
    }


}
