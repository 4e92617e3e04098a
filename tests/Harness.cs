// Test driver: runs the game as Program.Main does, on its own thread, runs the tests' steps
// on the game thread between frames, and presses a virtual SDL gamepad on PlayerIndex.One.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
    unsafe class Harness : GameComponent
    {
        /// <summary>
        /// Each test process gets its own folder under the temporary directory, named with its
        /// process id.
        /// </summary>
        public static readonly string StorageRoot = Path.Combine(Path.GetTempPath(), "galaxy-tests-" + Environment.ProcessId);
        static Harness instance;

        public static Harness Instance
        {
            get
            {
                // The lock makes the first Instance call the only one that builds a Harness, so
                // one game thread serves every test. That first call blocks for as long as the
                // constructor waits on the game.
                lock (typeof(Harness))
                {
                    if (instance == null)
                    {
                        instance = new Harness();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Steps queued by Do on test threads; only Update, on the game thread, takes them off.
        /// </summary>
        readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();
        /// <summary>
        /// Counts Update calls. It is written and read with Interlocked because Frames reads it
        /// from a test thread.
        /// </summary>
        long frame;
        Exception gameFailure;
        /// <summary>
        /// Handles from SDL_JoystickOpen, in attach order; the pad number given to Set is an index
        /// into this list.
        /// </summary>
        readonly List<IntPtr> pads = new List<IntPtr>();

        /// <summary>
        /// Hides GameComponent.Game and is set on the game thread; Until checks it for null before
        /// using it.
        /// </summary>
        public new GalaxyGame Game { get; private set; }

        Harness() : base(null)
        {
            // An existing STORAGE_ROOT is left as it is, while the tests look for saves under
            // StorageRoot, so they expect the variable to be unset before the run.
            if (Environment.GetEnvironmentVariable("STORAGE_ROOT") == null)
            {
                Environment.SetEnvironmentVariable("STORAGE_ROOT", StorageRoot);
            }
            // Makes OpenAL Soft use its null backend, so sound runs without an audio device.
            Environment.SetEnvironmentVariable("ALSOFT_DRIVERS", "null");
            Thread thread = new Thread(() =>
            {
                try
                {
                    // The harness is added to the components of the instance getInstance gives
                    // before the assembly's entry point is invoked with no arguments. Queued steps
                    // only run when that instance calls Update.
                    Game = GalaxyGame.getInstance();
                    Game.Components.Add(this);
                    typeof(GalaxyGame).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                }
                catch (Exception e)
                {
                    gameFailure = e;
                }
                // Set whether the game returned or threw, so Do, Frames and Until stop waiting and
                // report gameFailure as the inner exception.
                Exited = true;
            });
            // A background thread does not keep the test process alive once the tests end.
            thread.IsBackground = true;
            thread.Start();
            // Blocks for up to 120 s, because Until only runs its condition once Game and
            // gameManager exist and sleeps until then. The first pad attached afterwards is
            // PlayerIndex.One, and the window then gets the focus.
            Until(() => Game.gameManager != null, 120);
            AttachPad();
            Focus();
        }

        public bool Exited { get; private set; }

        /// <summary>What stopped the game thread, if it failed.</summary>
        public Exception Failure { get { return gameFailure; } }

        public override void Update(GameTime gameTime)
        {
            Action action;
            // Every step queued so far runs in this one frame, in queue order, before the frame
            // count rises. A step queued while these run is also taken by this loop.
            while (actions.TryDequeue(out action))
            {
                action();
            }
            Interlocked.Increment(ref frame);
        }

        /// <summary>Runs f on the game thread before the next frame's components update.</summary>
        public T Do<T>(Func<T> f)
        {
            T result = default(T);
            Exception error = null;
            // Set by the queued step whether f returned or threw. The test thread waits on it in
            // 100 ms slices so it can notice the game thread ending.
            ManualResetEventSlim done = new ManualResetEventSlim();
            actions.Enqueue(() =>
            {
                try { result = f(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            // Called from a step on the game thread, this wait would never end, since the new step
            // could only run after the current step returns.
            while (!done.Wait(100))
            {
                if (Exited)
                {
                    throw new InvalidOperationException("The game has stopped", gameFailure);
                }
            }
            if (error != null)
            {
                // An exception from f is rethrown here, on the test thread, with the game-thread
                // error as its inner exception.
                throw new InvalidOperationException("Step failed on the game thread", error);
            }
            return result;
        }

        public void Do(Action a)
        {
            // Wraps the action as a step returning true, so it waits and rethrows exactly as the
            // generic form does.
            Do(() => { a(); return true; });
        }

        public void Frames(int count)
        {
            // Waits for count more Update calls from now; a count of 0 or less returns at once.
            long end = Interlocked.Read(ref frame) + count;
            while (Interlocked.Read(ref frame) < end)
            {
                if (Exited)
                {
                    throw new InvalidOperationException("The game has stopped", gameFailure);
                }
                Thread.Sleep(5);
            }
        }

        /// <summary>Waits, frame by frame, until the condition holds on the game thread.</summary>
        public void Until(Func<bool> condition, double seconds = 30)
        {
            // Each try is one Do call, so the condition runs on the game thread at most once per
            // frame, with a 10 ms pause between tries. If the condition throws, Do's exception
            // ends the wait instead of another try.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!Exited && DateTime.Now < end)
            {
                if (Game != null && Game.gameManager != null && Do(condition))
                {
                    return;
                }
                Thread.Sleep(10);
            }
            // Reached on timeout and also when the game thread has ended; both cases throw a
            // TimeoutException carrying gameFailure.
            throw new TimeoutException("Condition not met within " + seconds + " s", gameFailure);
        }

        #region Virtual gamepad
        /// <summary>
        /// Position i in buttonNames and buttons is both SDL virtual button i and the mapping entry
        /// name:bi, so Set finds a button's SDL index in buttons; guide maps to Buttons.BigButton.
        /// </summary>
        static readonly string[] buttonNames = { "a", "b", "x", "y", "back", "guide", "start", "leftstick", "rightstick", "leftshoulder", "rightshoulder", "dpup", "dpdown", "dpleft", "dpright" };
        static readonly Buttons[] buttons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start, Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };
        /// <summary>
        /// Axis i of the virtual pad is bound to axisNames[i] as name:ai, in this order.
        /// </summary>
        static readonly string[] axisNames = { "leftx", "lefty", "rightx", "righty", "lefttrigger", "righttrigger" };

        /// <summary>
        /// Loaded on first use and kept for the rest of the process.
        /// </summary>
        static IntPtr sdlLibrary;

        /// <summary>A function of the SDL library the game loaded: MonoGame's linux-x64 copy in an x64 process, else the system's.</summary>
        static IntPtr Sdl(string name)
        {
            if (sdlLibrary == IntPtr.Zero)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0");
                sdlLibrary = NativeLibrary.Load(RuntimeInformation.ProcessArchitecture == Architecture.X64 && File.Exists(path) ? path : "libSDL2-2.0.so.0");
            }
            return NativeLibrary.GetExport(sdlLibrary, name);
        }

        /// <summary>Plugs in another virtual pad; the first is PlayerIndex.One, the next Two.</summary>
        public int AttachPad()
        {
            // Runs on the game thread, as every SDL call in this region does.
            return Do(() => AttachPadNow());
        }

        int AttachPadNow()
        {
            // By SDL's signature, the last three arguments give 6 axes, 15 buttons and no hats,
            // matching the lengths of axisNames and buttonNames. The result is the new device
            // index.
            int index = ((delegate* unmanaged<int, int, int, int, int>)Sdl("SDL_JoystickAttachVirtual"))(2, 6, 15, 0);
            Guid guid = ((delegate* unmanaged<int, Guid>)Sdl("SDL_JoystickGetDeviceGUID"))(index);
            // Room for the 32 hex digits of the 16-byte GUID plus the terminating zero.
            byte* text = stackalloc byte[33];
            ((delegate* unmanaged<Guid, byte*, int, void>)Sdl("SDL_JoystickGetGUIDString"))(guid, text, 33);
            // Builds an SDL controller mapping: the GUID, then the name, then name:binding pairs
            // such as a:b0 and leftx:a0. This lets the pad read as a controller with these buttons
            // and axes.
            string mapping = Marshal.PtrToStringAnsi((IntPtr)text) + ",Virtual Pad,";
            for (int i = 0; i < buttonNames.Length; i++)
            {
                mapping += buttonNames[i] + ":b" + i + ",";
            }
            for (int i = 0; i < axisNames.Length; i++)
            {
                mapping += axisNames[i] + ":a" + i + ",";
            }
            IntPtr utf8 = Marshal.StringToCoTaskMemUTF8(mapping);
            ((delegate* unmanaged<IntPtr, int>)Sdl("SDL_GameControllerAddMapping"))(utf8);
            // The mapping is added before SDL_JoystickOpen, and its UTF-8 copy is freed once the
            // add call has returned.
            Marshal.FreeCoTaskMem(utf8);
            pads.Add(((delegate* unmanaged<int, IntPtr>)Sdl("SDL_JoystickOpen"))(index));
            // The returned pad number is this pad's position in pads.
            return pads.Count - 1;
        }

        public void Set(Buttons button, bool down, int pad = 0)
        {
            int i = Array.IndexOf(buttons, button);
            Do(() => ((delegate* unmanaged<IntPtr, int, byte, int>)Sdl("SDL_JoystickSetVirtualButton"))(pads[pad], i, (byte)(down ? 1 : 0)));
        }

        /// <summary>Sets an axis: 0-3 the sticks (x right, y up, -1..1), 4-5 the triggers (0..1).</summary>
        public void Axis(int axis, float value)
        {
            // SDL's y axes grow downward, so y values are negated. For example, Axis(1, 1), stick
            // up, sends -32767, and a trigger at 0.5 sends 16383. Axes always go to the first pad.
            float sdlValue = axis == 1 || axis == 3 ? -value : value;
            Do(() => ((delegate* unmanaged<IntPtr, int, short, int>)Sdl("SDL_JoystickSetVirtualAxis"))(pads[0], axis, (short)(sdlValue * 32767)));
        }

        /// <summary>Gives the game window the input focus back (another copy's window takes it when it opens).</summary>
        public void Focus()
        {
            Do(() => ((delegate* unmanaged<IntPtr, int>)Sdl("SDL_SetWindowInputFocus"))(Game.Window.Handle));
            // Waits up to 10 s for the game to report itself active.
            Until(() => Game.IsActive, 10);
        }

        /// <summary>
        /// Presses and releases a button, a few frames each, so edge-triggered input sees it once;
        /// menus take input only in the focused window, so it takes the focus first.
        /// </summary>
        public void Tap(Buttons button, int pad = 0)
        {
            if (!Do(() => Game.IsActive))
            {
                Focus();
            }
            // Four frames down and four up, so a following Tap starts from a released button and
            // is seen as a new press.
            Set(button, true, pad);
            Frames(4);
            Set(button, false, pad);
            Frames(4);
        }
        #endregion
    }
}
