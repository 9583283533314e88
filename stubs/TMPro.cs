// Stand-in for TextMesh Pro's TextMeshProUGUI: a UI text component that holds its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
    }
}
