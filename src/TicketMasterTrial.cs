/// <summary>
/// One ticket check of the ticket-checking level.
/// </summary>
public class TicketMasterTrial
{
    public enum Position { TOP, BOTTOM }
}
