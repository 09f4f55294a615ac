/*
 * Turns on Firebase Analytics once FirebaseController raises its initialized event, and gives the
 * rest of the game helpers for logging events. The class listens for that event only while it is
 * enabled. If it is disabled when the event fires, it does not enable collection. Collection and
 * the session settings are applied only when IpAddressManager marks the user as Live; other user
 * types skip these calls. Each named helper in the ad region logs one fixed event and drops it
 * while Firebase is not ready. The three generic LogEvent methods call the SDK with no readiness
 * check.
 */
using System;
using UnityEngine;

public class Analytics : MonoBehaviour
{
    private bool isFirebaseIntialized = false;

    /// <summary>
    /// TimeSpan takes hours, minutes, seconds: this gives a 20-second minimum session and a
    /// 60-second inactivity timeout, both applied in InitializeFirebaseAnalytics.
    /// </summary>
    TimeSpan minSessionDuration = new System.TimeSpan(0, 0, 20);
    TimeSpan maxSessionDuration = new System.TimeSpan(0, 0, 60);

    private void OnEnable()
    {
        FirebaseController.OnFirebaseInitializedEvent += OnFirebaseInitialized;
    }

    private void OnDisable()
    {
        FirebaseController.OnFirebaseInitializedEvent -= OnFirebaseInitialized;

    }

    void OnFirebaseInitialized()
    {
        InitializeFirebaseAnalytics();
    }

    void InitializeFirebaseAnalytics()
    {
        ShowLogs("initalize firebase analytics ");
        if (IpAddressManager.Instance.gameUserType == global::IpAddressManager.GameUser.Live)
        {
            ShowLogs("initalize firebase analytics 2");
            Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
            Firebase.Analytics.FirebaseAnalytics.SetMinimumSessionDuration(minSessionDuration);
            Firebase.Analytics.FirebaseAnalytics.SetSessionTimeoutDuration(maxSessionDuration);
            isFirebaseIntialized = true;
            ShowLogs("test firebase analytis init");
        }

    }

    /// <summary>
    /// There is no firebaseInitialized check here, so callers must only use this after
    /// FirebaseController reports readiness; the parameter array goes to the SDK as given.
    /// </summary>
    public void LogEventWithMultipleParameters(string eventName, Firebase.Analytics.Parameter[] parameterList)
    {

        Firebase.Analytics.FirebaseAnalytics.LogEvent(
        eventName,
        parameterList
        );
    }

    public void LogEventWithSingleParameter(string eventName, string parameterName, string value)
    {

        Firebase.Analytics.FirebaseAnalytics.LogEvent(
        eventName,
        parameterName, value);
    }

    #region Interstitial Ad Events

    /// <summary>
    /// Each helper in this region reads the shared FirebaseController.Instance flag, so an event
    /// fired before the dependency check succeeds is silently lost.
    /// </summary>
    public void OnInterstitialAdDisplay()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "ads_interstitial_display");
        }
    }

    public void OnGuillitionPlay()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "guillitionPlay_display");
        }
    }

    public void OnSawPlay()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "saw_play");
        }
    }

    public void OnBeaKillerPlay()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "beakiller_play");
        }
    }

    public void OnRapidForcePlay()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "rapidforce_play");
        }
    }

    public void OnSurvivalPlay()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "survival_play");
        }
    }

    public void OnTransformerPlay()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "transformer_play");
        }
    }

    public void OnWrecklessPlay()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "wreckless_play");
        }
    }

    public void OnInterstitialAdClick()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
            "ads_interstitial_clicked");
        }
    }

    #endregion

    public void LogEventWithoutParameters(string eventName)
    {

        Firebase.Analytics.FirebaseAnalytics.LogEvent(
        eventName);
    }

    /// <summary>
    /// The fixed prefix lets these lines be picked out of the Unity console log.
    /// </summary>
    private void ShowLogs(string msg)
    {
        Debug.Log("EventsLoggins ::-Firebase-::" + msg);
    }
}
