// Replacement for TechCraftEngine's game base class: a MonoGame Game with its graphics device
// manager, the camera the block world draws through, and the list of engine threads.
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using TechCraftEngine.Cameras;

namespace TechCraftEngine
{
    public class TechCraftGame : Game
    {
        public TechCraftGame()
        {
            Graphics = new GraphicsDeviceManager(this);
            Threads = new List<Thread>();
        }

        public GraphicsDeviceManager Graphics { get; private set; }

        /// <summary>
        /// The camera the block world is drawn through.
        /// </summary>
        public Camera Camera { get; set; }

        /// <summary>
        /// Threads started by the engine. This replacement starts none, so the list stays empty.
        /// </summary>
        public List<Thread> Threads { get; private set; }
    }
}
