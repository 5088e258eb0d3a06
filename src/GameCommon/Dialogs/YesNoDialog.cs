using System;
using System.Collections;
using UnityEngine;

namespace GameCommon.Dialogs
{
    /// <summary>
    /// A question with Yes and No buttons.
    /// </summary>
    public class YesNoDialog : MonoBehaviour
    {
        public TextWrapper messageText;

        private bool? choice;

        /// <summary>
        /// Shows the question, waits for Yes or No, hides the dialog and reports the choice.
        /// </summary>
        public IEnumerator DisplayChoice(Action<bool> callback, string message)
        {
            messageText.text = message;
            choice = null;
            gameObject.SetActive(true);
            while (choice == null)
            {
                yield return null;
            }
            gameObject.SetActive(false);
            callback(choice.Value);
        }

        public void YesPressed()
        {
            choice = true;
        }

        public void NoPressed()
        {
            choice = false;
        }
    }
}
