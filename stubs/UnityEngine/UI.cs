// Stand-in for Unity's UI, events and TextMesh Pro settings: only the members the game and the host
// call. Nothing is drawn; graphics keep their state for the host to print.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        /// <summary>
        /// The alpha the graphic is drawn with, on top of its colour.
        /// </summary>
        public float crossFadeAlpha { get; private set; } = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            crossFadeAlpha = alpha;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }
}

namespace TMPro
{
    public static class TMP_Settings
    {
        public static TMP_FontAsset defaultFontAsset = new TMP_FontAsset();
    }

    public class TMP_FontAsset
    {
        public FaceInfo fontInfo = new FaceInfo();
    }

    public class FaceInfo
    {
        public float LineHeight;
    }
}
