using UnityEngine;

/// <summary>
/// Throws a test exception roughly once a second at 60 fps, only after Firebase is ready.
/// </summary>
public class CrashlyticsTester : MonoBehaviour
{
    int updatesBeforeException;


    void Start()
    {
        updatesBeforeException = 60;
    }

    // Update is called once per frame
    void Update()
    {
        if (FirebaseController.Instance.firebaseInitialized)
        {
            throwExceptionEvery60Updates();
        }
    }

    // Every 60 Update calls, this function will throw an exception.
    // When you are connected to the debugger, the break mode will be entered like breakpoint.
    void throwExceptionEvery60Updates()
    {
        // Counts 60 frames down, then on the 61st frame resets the counter and throws.
        if (updatesBeforeException > 0)
        {
            updatesBeforeException--;
        }
        else
        {
            updatesBeforeException = 60;

            throw new System.Exception("test exception please ignore");
        }
    }
}
