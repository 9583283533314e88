#if UNITY_EDITOR
using UnityEngine;

namespace Taltetix.FPSFramework
{
    public class SliderCreator : MonoBehaviour
    {
    }
}
#endif
