// Stand-ins for two store assets the scripts name: Camera Filter Pack's blood-hit image effect (here
// only a component that is switched on and off; nothing is drawn) and the menu asset's
// BrivivikMenuController.GameMenuController (nothing of it is called).
using UnityEngine;

public class CameraFilterPack_AAA_Blood_Hit : MonoBehaviour { }

namespace BrivivikMenuController
{
    public class GameMenuController : MonoBehaviour { }
}
