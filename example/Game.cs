// The start: runs the engine stand-in's loop over the built scenes and takes a player's typed
// commands: wait SECONDS, tap NAME, down NAME, up NAME, type NAME TEXT, look, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Turns typed commands into pointer events, button clicks and input-field text on the active
    /// objects, and paces the frames between commands; each command's output is read back from
    /// Engine.Log.
    /// </summary>
    public class Game
    {
        readonly bool realTime;
        /// <summary>
        /// The clock is read by Step only in real-time mode, to decide how long to sleep after each
        /// frame.
        /// </summary>
        readonly Stopwatch clock = Stopwatch.StartNew();
        /// <summary>
        /// nextFrame is the clock time, in seconds, at which the current frame should end; Step
        /// moves it on by one frame length but never lets it trail the clock, so a slow frame gives
        /// no burst of catch-up frames.
        /// </summary>
        double nextFrame;

        /// <param name="realTime">Frames paced in real time; otherwise as fast as the network allows (tests).</param>
        public Game(string serverAddress, string dataFolder, string scene, bool realTime, bool echo)
        {
            this.realTime = realTime;
            // Without echo, Engine.Output becomes a delegate that discards every line.
            if (!echo) Engine.Output = line => { };
            PlayerPrefs.Folder = dataFolder;
            // Register has to come before LoadScene, because it fills Engine.Scenes with the
            // builders that scene names map to, StartScene included.
            Scenes.Register(serverAddress);
            SceneManager.LoadScene(scene);
            // One frame runs at once, so the constructor returns with a frame already processed.
            Step();
        }

        public static void Main(string[] args)
        {
            // The arguments are positional: server address, data folder and start scene. Any
            // missing one takes its default, so passing a single argument overrides only the
            // address.
            Game game = new Game(args.Length > 0 ? args[0] : "127.0.0.1:5055", args.Length > 1 ? args[1] : "data", args.Length > 2 ? args[2] : "StartScene", true, true);
            BlockingCollection<string> commands = new BlockingCollection<string>();
            // Console lines are read on a background thread so the loop below can keep stepping
            // frames while no line is waiting. End of input completes the collection, which ends
            // the loop once the queue is empty.
            new Thread(() => { string line; while ((line = Console.ReadLine()) != null) commands.Add(line); commands.CompleteAdding(); }) { IsBackground = true }.Start();
            while (!commands.IsCompleted)
            {
                // Each pass either runs one queued command or steps one frame, so no frames run
                // while a command is handled unless the command steps them itself, as wait does.
                if (commands.TryTake(out string command))
                {
                    // quit is matched after trimming and never reaches Act.
                    if (command.Trim() == "quit") break;
                    game.Do(command);
                }
                else game.Step();
            }
        }

        public void Step()
        {
            // The frame length comes from the target frame rate, or from 60 when that is zero or
            // less. For example, a target of 30 gives dt = 1/30 ≈ 0.0333 s.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Engine.Frame(dt);
            // Outside real time, each frame only sleeps 1 ms and the clock is not used.
            if (!realTime)
            {
                Thread.Sleep(1);
                return;
            }
            // Example: with nextFrame = 1.000, dt = 0.0167 and the clock at 1.005, nextFrame
            // becomes 1.0167 and the wait is (1.0167 − 1.005) × 1000, truncated to 11 ms. With the
            // clock already at 1.030, nextFrame jumps to 1.030 and there is no sleep.
            nextFrame = Math.Max(nextFrame + dt, clock.Elapsed.TotalSeconds);
            int wait = (int)((nextFrame - clock.Elapsed.TotalSeconds) * 1000);
            if (wait > 0) Thread.Sleep(wait);
        }

        /// <summary>Runs one command, on the game's thread, and returns what was printed meanwhile.</summary>
        public string Do(string command)
        {
            // Returns whatever Act has assigned by the time OnGameThread returns, or null if the
            // action has not run by then.
            string printed = null;
            Engine.OnGameThread(() => printed = Act(command));
            return printed;
        }

        string Act(string command)
        {
            // The log length before the command marks where this command's output starts; the
            // return joins only the lines added after it.
            int from = Engine.Log.Count;
            // The split yields at most three words, so the text given to type keeps its spaces:
            // "type Username hello world" yields Username and "hello world".
            string[] words = command.Trim().Split(' ', 3);
            try
            {
                switch (words[0])
                {
                    case "wait":
                        // Frames are stepped until Time.time reaches the start time plus the given
                        // seconds, less 1 ms of slack for float rounding. The invariant culture
                        // means "0.5" parses the same under any system locale.
                        for (float end = Time.time + float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture); Time.time < end - 0.001f;) Step();
                        break;
                    case "down":
                        // down and up send only the pointer-down or only the pointer-up handlers,
                        // so a press can be held across other commands.
                        Press(Target(words[1]), true, false);
                        break;
                    case "up":
                        Press(Target(words[1]), false, true);
                        break;
                    case "tap":
                        GameObject target = Target(words[1]);
                        // tap sends both pointer events and then also invokes a Button's onClick
                        // if the object has one.
                        Press(target, true, true);
                        target.GetComponent<Button>()?.onClick.Invoke();
                        break;
                    case "type":
                        Target(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                        break;
                    case "look":
                        Look();
                        break;
                    // A blank line does nothing and prints nothing.
                    case "":
                        break;
                    default:
                        Engine.Print("Unknown command: " + command);
                        break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                Engine.Print(e.Message);
            }
            return string.Join("\n", Engine.Log.Skip(from));
        }

        /// <summary>
        /// Returns the first object in Engine.Objects with exactly this name that is active in the
        /// hierarchy; inactive namesakes are skipped.
        /// </summary>
        static GameObject Target(string name) =>
            Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? throw new ArgumentException("Nothing active is called " + name);

        static void Press(GameObject target, bool down, bool up)
        {
            // GetComponentsInChildren also returns the children's components, which the Where
            // drops, so only components on the target itself receive events. ToList fixes the set
            // before any handler runs.
            foreach (Component c in target.GetComponentsInChildren(typeof(Component), false).Where(c => c.gameObject == target).ToList())
            {
                // A component that implements both interfaces gets down before up, which is the
                // order tap needs.
                if (down && c is IPointerDownHandler d) d.OnPointerDown(new PointerEventData());
                if (up && c is IPointerUpHandler u) u.OnPointerUp(new PointerEventData());
            }
        }

        /// <summary>
        /// Builds the slash-separated path from the root; for example, Title under Panel under
        /// Explain under GameUIForm gives "GameUIForm/Explain/Panel/Title".
        /// </summary>
        static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

        static void Look()
        {
            foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy).ToList())
            {
                Text text = o.GetComponent<Text>();
                if (text != null) Engine.Print(Path(o.transform) + ": " + text.text);
                // Objects with a Button or an EventTriggerListener are shown as [name], the name
                // that tap, down and up accept.
                if (o.GetComponent<Button>() != null || o.GetComponent<EventTriggerListener>() != null) Engine.Print("[" + o.name + "]");
                SkinController skin = o.GetComponent<SkinController>();
                // A skin with no mesh prints "none".
                if (skin != null) Engine.Print(o.name + " skin " + (skin.meshFilter.mesh == null ? "none" : skin.meshFilter.mesh.name));
                Phone phone = o.GetComponent<Phone>();
                if (phone != null) Engine.Print("phone " + phone.audioName + " at " + o.transform.position);
                if (o.GetComponent<Camera>() != null) Engine.Print("camera at " + o.transform.position);
                PlayerController chair = o.GetComponent<PlayerController>();
                // A PlayerController prints its chair body's position. Other rigidbodies print by
                // name unless their parent holds a PlayerController, so a Player's Chair is not
                // listed twice.
                if (chair != null) Engine.Print("chair " + chair.usernameText.text + " at " + chair.PlayerRigidbody.transform.position);
                else if (o.GetComponent<Rigidbody>() != null && o.transform.parent?.GetComponent<PlayerController>() == null) Engine.Print(o.name + " at " + o.transform.position);
            }
        }
    }
}
