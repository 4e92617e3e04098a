// Stand-in for the XNA content pipeline: writes every placeholder asset the game loads.
using System;

static class Program
{
    static void Main(string[] args)
    {
        string contentDir = args.Length > 0 ? args[0] : "src/Content";
        Levels.Write(contentDir);
        Console.WriteLine("Content written to " + contentDir);
    }
}
