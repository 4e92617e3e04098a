// Replacement for the Axe library's Drawable: the base class of the game's ListSelect and splash screen.
namespace com.obmefen.axe
{
    /// <summary>Nothing is called through it; the derived classes supply their own drawing.</summary>
    public abstract class Drawable
    {
    }
}
