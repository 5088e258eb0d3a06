/*
 * Ticket master trial feedback coroutines, each aimed at a TicketMasterTrial.Position: show or
 * hide the symbol, show an error message, and mark a choice correct or incorrect.
 */
using System.Collections;

public interface ITicketMasterLevelAnimations
{
    IEnumerator ShowSymbol(TicketMasterTrial.Position position);
    IEnumerator HideSymbol(TicketMasterTrial.Position position);
    IEnumerator ShowError(string errorText, TicketMasterTrial.Position pos);
    IEnumerator ShowCorrect(TicketMasterTrial.Position position);
    IEnumerator ShowIncorrect(TicketMasterTrial.Position position);
}
