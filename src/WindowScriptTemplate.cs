using UnityEngine;

public class WindowScriptTemplate : MonoBehaviour
{
    /// <summary>
    /// Subscribes the same press handler to the touch and Mouse1 down events, and the same release
    /// handler to both up events, so either input drives this window.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchDownE += new Gesture.TouchDownHandler(OnTouchDownEvent);
        Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(OnTouchDownEvent);
        Gesture.onTouchUpE += new Gesture.TouchUpHandler(OnTouchUpEvent);
        Gesture.onMouse1UpE += new Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    /// <summary>
    /// Freshly built delegates still unsubscribe, because C# delegates compare equal by target and
    /// method; without this a disabled window keeps receiving gestures.
    /// </summary>
    void OnDisable()
    {
        Gesture.onTouchDownE -= new Gesture.TouchDownHandler(OnTouchDownEvent);
        Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(OnTouchDownEvent);
        Gesture.onTouchUpE -= new Gesture.TouchUpHandler(OnTouchUpEvent);
        Gesture.onMouse1UpE -= new Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // Only 2D colliders within 10 units of the UI camera's ray origin are found.
        RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 10.0f);
        if ((hitInfo.collider != null) && (hitInfo.collider.name == "btn-Template"))
        {
            if (GameController.instance.isTouchAvailable)
            {
                // Touch is locked for 0.5 seconds, matching the Invoke delay, so repeated taps
                // cannot queue extra popups.
                GameController.instance.DisableTouchForDelay(0.5f, true);
                GameController.instance.AddButtonTouchEffect(hitInfo.transform);
                Invoke("OnTemplateButtonPressed", 0.5f);
            }
        }
    }

    /// <summary>
    /// Release events are subscribed but deliberately do nothing here.
    /// </summary>
    void OnTouchUpEvent(Vector2 pos)
    {
    }

    // Buttons  -  Methods

    void OnTemplateButtonPressed()
    {
        GameObject go = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/Settings");
        GameController.instance.PushWindow(go);
    }
}
