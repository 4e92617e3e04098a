// Stand-in for the XNA content pipeline: writes every placeholder asset the game loads.
// Run from the repository root: dotnet run --project tools/ContentGen -- src/Content
// (The SpriteFonts in src/Content/Fonts are built separately with mgcb from tools/ContentGen/Fonts.)
using System;

static class Program
{
    static void Main(string[] args)
    {
        string contentDir = args.Length > 0 ? args[0] : "src/Content";
        Textures.Write(contentDir);
        Models.Write(contentDir);
        SkyboxEffect.Write(contentDir);
        Sounds.Write(contentDir);
        Animations.Write(contentDir);
        Levels.Write(contentDir);
        Console.WriteLine("Content written to " + contentDir);
    }
}
