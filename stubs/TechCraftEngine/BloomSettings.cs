// Stand-in for TechCraftEngine's bloom settings: the named presets the game picks from. The
// bloom stand-in draws no glow, so a preset only carries its name.
namespace TechCraftEngine
{
    public class BloomSettings
    {
        public readonly string Name;

        public BloomSettings(string name)
        {
            Name = name;
        }

        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings("Default"),
            new BloomSettings("Soft"),
            new BloomSettings("Desaturated"),
            new BloomSettings("Saturated"),
            new BloomSettings("Blurry"),
            new BloomSettings("Subtle"),
            new BloomSettings("Glow"),
        };
    }
}
