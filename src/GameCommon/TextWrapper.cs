using UnityEngine;
using UnityEngine.UI;

namespace GameCommon
{
    /// <summary>
    /// Gives scripts one text type to talk to; forwards to the UI Text on the same object.
    /// </summary>
    public class TextWrapper : MonoBehaviour
    {
        public string text
        {
            get { return GetComponent<Text>().text; }
            set { GetComponent<Text>().text = value; }
        }

        public Color color
        {
            get { return GetComponent<Text>().color; }
            set { GetComponent<Text>().color = value; }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            GetComponent<Text>().CrossFadeAlpha(alpha, duration, ignoreTimeScale);
        }
    }
}
