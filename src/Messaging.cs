/*
 * Connects Firebase Cloud Messaging once FirebaseController reports initialization: it registers
 * the message and token handlers and subscribes to the serialized topic. The handlers are virtual
 * and are unregistered in OnDestroy. A separate coroutine clears NotificationManagedFlag ten
 * seconds after it starts, and OnNotificationManagedStop clears the flag at once. NotificationInfo
 * groups a push token, a title and a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Messaging;
using UnityEngine.UI;


public class Messaging : MonoBehaviour
{
    public static Messaging instance;
    [SerializeField]
    private string topic = "default";
    public Text txtToken;
    public bool NotificationManagedFlag;

    private void Awake()
    {
        // Each Awake overwrites the static field, so the most recently awakened instance is the
        // one exposed.
        instance = this;
    }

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
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        // The returned task is not awaited, so the subscription finishes in the background.
        FirebaseMessaging.SubscribeAsync(topic);
    }

    public virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        if (e != null && e.Message != null && e.Message.Data != null)
        {
            if (e.Message.Data.Count >= 2)
            {

            }
        }
    }


    public virtual void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {

        Debug.LogError("exce push : OnTokenReceived Called");
        if (!string.IsNullOrEmpty(token.Token))
        {
        }
    }


    public void OnDestroy()
    {
        // In onDestroy(), need to unregister evnetListener
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }

    public void OnNotificationManagedStop()
    {
        // StopCoroutine by name only stops a run that was started with StartCoroutine using the
        // same string name.
        StopCoroutine("OnNotificationManaged");
        NotificationManagedFlag = false;
    }

    public IEnumerator OnNotificationManaged()
    {
        yield return new WaitForSeconds(10.0f);
        NotificationManagedFlag = false;

    }

}


public class NotificationInfo
{
    public string pushToken;
    public string title;
    public string message;
    public NotificationInfo(string _pushToken, string _title, string _message)
    {
        this.pushToken = _pushToken;
        this.title = _title;
        this.message = _message;
    }
}
