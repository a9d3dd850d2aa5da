// A plain stand-in for TextMesh Pro: the text component and font asset that the plugin sets up. It draws
// nothing; the text is only held.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
        public TMP_FontAsset font { get; set; }
        public Material fontMaterial { get; set; }
        public Color color { get; set; }
        public float fontSize { get; set; }
        public HorizontalAlignmentOptions horizontalAlignment { get; set; }
        public bool enableWordWrapping { get; set; }
    }

    public class TMP_FontAsset : Object
    {
        public Material material { get; set; }
    }

    public enum HorizontalAlignmentOptions { Center }
}
