/*
 * Dialog availability states returned from Npc Update, as in Ariana.
 */
namespace AvatarGalaxy
{
    public enum DialogState
    {
        NotAvailable,
        Available,
        Active
    }
}
