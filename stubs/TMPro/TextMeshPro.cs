// Stand-in for TextMesh Pro's world-space text component: it holds the text the game sets; nothing is
// drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }
    }
}
