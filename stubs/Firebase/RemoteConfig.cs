// Stand-in for the game's Firebase Remote Config component (RemoteConfig), which FirebaseController
// requires on its object; nothing calls into it. Not Firebase Remote Config.
using UnityEngine;

public class RemoteConfig : MonoBehaviour
{
}
