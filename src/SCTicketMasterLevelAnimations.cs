/*
 * Drives the ticket master trial's on-screen feedback by toggling six scene objects assigned in
 * the Inspector: a symbol and an error panel for each of the top and bottom positions, and shared
 * correct and incorrect markers. Every coroutine applies its change at once and then yields one
 * frame, so a caller that yields on it resumes a frame later. Any Position other than TOP is
 * treated as bottom.
 */
using System.Collections;
using GameCommon;
using UnityEngine;
using UnityEngine.UI;

public class SCTicketMasterLevelAnimations : MonoBehaviour, ITicketMasterLevelAnimations
{  
    public GameObject topSymbol;
    public GameObject bottomSymbol;
    public GameObject topError;
    public GameObject bottomError;
    public GameObject correct;
    public GameObject incorrect;

    // Shows the top or bottom symbol at the specified position.
    public IEnumerator ShowSymbol(TicketMasterTrial.Position pos)
    {
        // Top - generic.
        if (pos == TicketMasterTrial.Position.TOP)
        {
            topSymbol.SetActive(true);
        }
        // Bottom - generic.
        else
        {
            bottomSymbol.SetActive(true);
        }

        yield return null;
    }

    // Hides the top or bottom symbol.
    public IEnumerator HideSymbol(TicketMasterTrial.Position pos)
    {
        // Top - generic.
        if (pos == TicketMasterTrial.Position.TOP)
        {
            topSymbol.SetActive(false);
            topError.SetActive(false);
        }
        // Bottom - generic.
        else
        {
            bottomSymbol.SetActive(false);
            bottomError.SetActive(false);
        }
        
        // Both markers are shared by the two positions, so hiding either symbol clears whichever
        // marker was showing.
        correct.SetActive(false);
        incorrect.SetActive(false);

        yield return null;
    }

    // Shows the provided error text with the specified symbol.
    public IEnumerator ShowError(string errorText, TicketMasterTrial.Position pos)
    {  
        if (pos == TicketMasterTrial.Position.TOP)
        {
            topSymbol.SetActive(false);
            // The message is written into the first TextWrapper found under the error object,
            // which then replaces the hidden symbol.
            topError.GetComponentInChildren<TextWrapper>().text = errorText;
            topError.SetActive(true);
        }
        else
        {
            bottomSymbol.SetActive(false);
            bottomError.GetComponentInChildren<TextWrapper>().text = errorText;
            bottomError.SetActive(true);
        }

        yield return null;
    }

    /// <summary>
    /// Moves the shared correct marker to the chosen symbol's world position before enabling it;
    /// ShowIncorrect does the same with the incorrect marker.
    /// </summary>
    public IEnumerator ShowCorrect(TicketMasterTrial.Position pos)
    {
        // Position indictor underneath button
        correct.transform.position = pos == TicketMasterTrial.Position.TOP ?
                        topSymbol.transform.position : bottomSymbol.transform.position;

        correct.SetActive(true);
        yield return null;
    }

    public IEnumerator ShowIncorrect(TicketMasterTrial.Position pos)
    {
        // Position indictor underneath button
        incorrect.transform.position = pos == TicketMasterTrial.Position.TOP ?
                        topSymbol.transform.position : bottomSymbol.transform.position;

        incorrect.SetActive(true);
        yield return null;
    }

}
