using System.Collections;
using UnityEngine;

namespace GameCommon.Dialogs
{
    /// <summary>
    /// A message with an OK button.
    /// </summary>
    public class MessageDialog : MonoBehaviour
    {
        public TextWrapper messageText;

        private bool okPressed;

        /// <summary>
        /// Shows the message and waits until OK is pressed, then hides the dialog.
        /// </summary>
        public IEnumerator DisplayMessage(string message)
        {
            messageText.text = message;
            okPressed = false;
            gameObject.SetActive(true);
            while (!okPressed)
            {
                yield return null;
            }
            gameObject.SetActive(false);
        }

        public void OkPressed()
        {
            okPressed = true;
        }
    }
}
