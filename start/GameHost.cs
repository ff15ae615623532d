/*
 * Plays the phone and the engine for the game from script lines. BuildFirstScene makes the objects
 * Main looks for and steps one frame. Run then splits each line and passes it to Command, which
 * sets the static input fields of Input, Physics, EventSystem and Microphone, sends pointer events
 * or native-app messages, and steps frames through EngineLoop. Press and Release keep
 * Input.s_Touches and EventSystem.s_Pressed in step with each pointer, and m_Held keeps the
 * pointers one line puts down so later lines can drag or lift them. A failing line is reported and
 * the script goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The first scene, the frame loop and the script commands: the touches, keys, sensors and
    /// native-app messages that a phone would give the game.
    /// </summary>
    public class GameHost
    {
        readonly TextWriter m_Out;
        /// <summary>
        /// Holds the pointers a down line pressed and no up line has released yet, keyed by object;
        /// drag moves these, and a second down on the same object replaces its entry.
        /// </summary>
        readonly Dictionary<GameObject, PointerEventData> m_Held = new Dictionary<GameObject, PointerEventData>();
        /// <summary>
        /// Pointer ids count up from 0 and are never reused, so every press, and every drag of an
        /// object that is not held, gets its own finger id.
        /// </summary>
        int m_NextPointer;

        public bool Quit { get { return EngineLoop.s_Quit; } }

        public GameHost(TextWriter output) { m_Out = output; }

        /// <summary>The objects that Main finds by name, then one frame so that Start runs.</summary>
        public void BuildFirstScene()
        {
            var audio = new GameObject("AudioManager");
            foreach (var name in new[] { "SFX", "BGM", "Microphone" })
            {
                var child = new GameObject(name, typeof(AudioSource));
                child.transform.SetParent(audio.transform);
            }
            audio.AddComponent<AudioListener>();
            audio.AddComponent<AudioManager>();
            var canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
            var uiRoot = new GameObject("UIRoot", typeof(Camera));
            uiRoot.transform.SetParent(canvas.transform);
            new GameObject("LoadingUI");
            new GameObject("MyEventSystem", typeof(EventSystem));
            new GameObject("Main", typeof(Main));
            Frames(1);
        }

        /// <summary>
        /// Runs frames; while the microphone records, each takes at least 1/60 s of real time, so
        /// that the device hears its input at the pace the game reads it.
        /// </summary>
        public void Frames(int count)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < count && !EngineLoop.s_Quit; i++)
            {
                EngineLoop.Step();
                if (Microphone.IsRecording(null))
                {
                    // Measures how far this frame is ahead of a 60 fps clock. After the third
                    // frame (i = 2) the target is 3 × 1000 / 60 = 50 ms, so at 30 ms elapsed it
                    // sleeps 20 ms; a frame that is behind sleeps not at all.
                    int ahead = (int)((i + 1) * 1000.0 / 60 - clock.ElapsedMilliseconds);
                    if (ahead > 0) System.Threading.Thread.Sleep(ahead);
                }
            }
        }

        /// <summary>Runs one script line; false once the game has quit or the script says quit.</summary>
        public bool Run(string line)
        {
            // A null separator splits on any whitespace and empty entries are dropped, so "  click
            // Btn " gives the two words click and Btn.
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and # lines do nothing, and step no frame either.
            if (w.Length == 0 || w[0].StartsWith("#")) return !Quit;
            try
            {
                if (!Command(w)) return false;
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                m_Out.WriteLine("[Script] " + line + ": " + e.Message);
            }
            // The frames this line ran can set EngineLoop.s_Quit, so Quit is read only after them.
            if (Quit) m_Out.WriteLine("[Game] quit");
            return !Quit;
        }

        /// <summary>
        /// Invariant culture, so "0.5" reads the same on a machine whose decimal mark is a comma.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        bool Command(string[] w)
        {
            switch (w[0])
            {
                case "quit": return false;
                // Seconds become frames at 60 a second, rounded, with at least one: wait 0.5 runs
                // 30 frames and wait 0 runs 1. This case and the other cases that return skip the
                // frame at the end.
                case "wait": Frames(Math.Max(1, (int)Math.Round(F(w[1]) * 60))); return true;
                case "show": Show(w.Length > 1 ? w[1] : "UIRoot"); return true;
                case "add": Add(w[1], w[2]); return true;
                case "set":
                    {
                        var c = Find(w[1]).GetComponent(ComponentType(w[2])) ?? throw new ArgumentException(w[1] + " has no " + w[2]);
                        // Words from the fourth on are joined back with single spaces, so a vector
                        // value such as 1 2 3 stays one text.
                        SetMember(c, w[3], string.Join(" ", w.Skip(4)));
                        return true;
                    }
                case "click":
                    {
                        var go = Find(w[1]);
                        // Down, up and click all reach the object within the same frame, with no
                        // frame between them; one frame runs after the switch.
                        var data = Press(go, null);
                        Release(go, data);
                        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
                        break;
                    }
                case "down":
                    {
                        var go = Find(w[1]);
                        // A position needs both x and y. With one number or none, the pointer
                        // starts at the object's world position, with z dropped.
                        m_Held[go] = Press(go, w.Length > 3 ? new Vector2(F(w[2]), F(w[3])) : (Vector2?)null);
                        break;
                    }
                case "drag":
                    {
                        var go = Find(w[1]);
                        // A drag on an object that is not held makes a new pointer each time, with
                        // no touch or pressed entry, so it starts again from the object's
                        // position. Two lines of drag Stick 10 0 each end 10 to the right of
                        // Stick, while a held pointer would end 20 to the right.
                        bool held = m_Held.TryGetValue(go, out var data);
                        if (!held) data = NewPointer(go, null);
                        data.delta = new Vector2(F(w[2]), F(w[3]));
                        data.position += data.delta;
                        // The held pointer's touch entry is replaced by one at the new position
                        // that keeps the same finger id; begin-drag is then sent on every drag
                        // line, not only the first.
                        if (held) Input.s_Touches[Input.s_Touches.FindIndex(t => t.fingerId == data.pointerId)] = new Touch { fingerId = data.pointerId, position = data.position };
                        ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
                        ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
                        break;
                    }
                case "up":
                    {
                        // The object is found by name among the held objects, not through Find.
                        // When two held objects share that name, the first one the dictionary
                        // yields is taken.
                        var go = m_Held.Keys.FirstOrDefault(g => g.name == w[1]) ?? throw new ArgumentException(w[1] + " is not held");
                        var data = m_Held[go];
                        m_Held.Remove(go);
                        Release(go, data);
                        break;
                    }
                case "key": Input.s_KeysUp.Add(Key(w[1])); break;
                case "hold":
                case "release":
                    {
                        bool hold = w[0] == "hold";
                        // A mouse button goes by the number after the word: hold Mouse1 sets
                        // s_MouseHeld[1].
                        if (w[1].StartsWith("Mouse")) Input.s_MouseHeld[int.Parse(w[1].Substring(5))] = hold;
                        else if (hold) Input.s_KeysHeld.Add(Key(w[1]));
                        else Input.s_KeysHeld.Remove(Key(w[1]));
                        break;
                    }
                // All words between the command and the last one form the axis name, so axis Mouse
                // ScrollWheel 0.1 sets the axis named Mouse ScrollWheel to 0.1.
                case "axis": Input.s_Axes[string.Join(" ", w.Skip(1).Take(w.Length - 2))] = F(w[w.Length - 1]); break;
                case "tilt": Input.s_Acceleration = new Vector3(F(w[1]), 0, 0); break;
                case "tap":
                    {
                        var collider = Find(w[1]).GetComponent<Collider>() ?? throw new ArgumentException(w[1] + " has no collider");
                        Physics.s_Target = collider;
                        // Runs two frames: the first with button 0 down and held, the second with
                        // it released. Physics.s_Target points at the collider for both and is
                        // cleared afterwards; the case returns, so no third frame runs.
                        Input.s_MouseHeld[0] = Input.s_MouseDown[0] = true;
                        Frames(1);
                        Input.s_MouseHeld[0] = false;
                        Input.s_MouseUp[0] = true;
                        Frames(1);
                        Physics.s_Target = null;
                        return true;
                    }
                case "focus": EngineLoop.Focus(bool.Parse(w[1])); break;
                case "host":
                    // The rest of the line is the message text, or null if there is none.
                    // ReceiveCommand parses neither a bool nor an int from null, so host MuteAudio
                    // on its own passes 0 to MuteAudio.
                    APIUtility.ReceiveCommand((APICommand)Enum.Parse(typeof(APICommand), w[1]), w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
                    break;
                case "mic":
                    Microphone.s_Feed = AudioClip.FromWav(w[1], Path.GetFileName(w[1])) ?? throw new ArgumentException(w[1] + " is no 16-bit PCM WAV file");
                    break;
                default: throw new ArgumentException("unknown command");
            }
            Frames(1);
            return true;
        }

        /// <summary>A UI object under UIRoot, made if missing, gets the component; it starts next frame.</summary>
        static void Add(string name, string component)
        {
            // An active object of that name anywhere is reused, and only a missing one is made
            // under UIRoot. With no active UIRoot, the SetParent line throws and Run prints the
            // error.
            var go = GameObject.Find(name);
            if (go == null)
            {
                go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(GameObject.Find("UIRoot").transform, false);
            }
            go.AddComponent(ComponentType(component));
        }

        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name); }

        static GameObject Find(string name)
        {
            return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
        }

        static Type ComponentType(string name)
        {
            // Searches only the types in the assembly that holds UnityEngine.Object, by simple
            // name whatever the namespace; the first Component type with that name wins.
            return typeof(UnityEngine.Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                ?? throw new ArgumentException("no component " + name);
        }

        static void SetMember(object target, string member, string text)
        {
            // NonPublic lets a script set private fields. A field is used before a property of the
            // same name.
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var field = target.GetType().GetField(member, all);
            var prop = field == null ? target.GetType().GetProperty(member, all) : null;
            Type type = field?.FieldType ?? prop?.PropertyType ?? throw new ArgumentException("no member " + member);
            object value;
            if (type == typeof(string)) value = text;
            else if (type.IsEnum) value = Enum.Parse(type, text);
            else if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Rect))
            {
                // Numbers are read in order: x y z for Vector3, x y for Vector2, and x y width
                // height for Rect. Too few numbers throw; Run's split has already made the spaces
                // single.
                float[] v = text.Split(' ').Select(F).ToArray();
                value = type == typeof(Vector3) ? new Vector3(v[0], v[1], v[2]) : type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Rect(v[0], v[1], v[2], v[3]);
            }
            else if (typeof(Component).IsAssignableFrom(type)) value = Find(text).GetComponent(type) ?? throw new ArgumentException(text + " has no " + type.Name);
            else if (type == typeof(List<AnimationState>))
            {
                var animation = Find(text).GetComponent<Animation>() ?? throw new ArgumentException(text + " has no Animation");
                // Takes the named object's Animation states, one for each clip, in m_Clips order.
                value = animation.m_Clips.Select(c => animation[c.name]).ToList();
            }
            else value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (field != null) field.SetValue(target, value); else prop.SetValue(target, value);
        }

        PointerEventData NewPointer(GameObject go, Vector2? at)
        {
            return new PointerEventData(EventSystem.current)
            {
                pointerId = m_NextPointer++,
                position = at ?? (Vector2)go.transform.position,
                pointerPress = go,
            };
        }

        PointerEventData Press(GameObject go, Vector2? at)
        {
            var data = NewPointer(go, at);
            // The pointer is registered as pressed and as a touch before pointer-down is sent, so
            // down handlers already see it.
            EventSystem.s_Pressed[data.pointerId] = go;
            Input.s_Touches.Add(new Touch { fingerId = data.pointerId, position = data.position });
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            return data;
        }

        void Release(GameObject go, PointerEventData data)
        {
            // Pointer-up is sent before the pointer is dropped, so up handlers still see the
            // touch.
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
            EventSystem.s_Pressed.Remove(data.pointerId);
            Input.s_Touches.RemoveAll(t => t.fingerId == data.pointerId);
        }

        /// <summary>The active hierarchy with the state a player would see on it, and the clip each model plays.</summary>
        void Show(string root)
        {
            var go = GameObject.Find(root);
            if (go == null) { m_Out.WriteLine("(no active " + root + ")"); return; }
            Print(go.transform, 0);
            foreach (var label in GUI.s_Labels) m_Out.WriteLine("label: " + label);
        }

        void Print(Transform t, int depth)
        {
            var parts = new List<string> { new string(' ', depth * 2) + t.name };
            var go = t.gameObject;
            if (go.GetComponent<Text>() is Text text) parts.Add("text=\"" + text.text + "\"");
            if (go.GetComponent<RawImage>() is RawImage raw && raw.texture != null) parts.Add("texture=" + raw.texture.name);
            if (go.GetComponent<Slider>() is Slider slider) parts.Add("value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            if (go.GetComponent<Toggle>() is Toggle toggle) parts.Add("isOn=" + toggle.isOn);
            if (go.GetComponent<Animation>() is Animation anim && anim.m_Clips.FirstOrDefault(c => anim.IsPlaying(c.name)) is AnimationClip clip) parts.Add("playing=" + clip.name);
            if (go.GetComponent<Selectable>() is Selectable s && !s.interactable) parts.Add("[not interactable]");
            // Zero rotation, position and size are left out, so an object at rest prints only its
            // name and UI state.
            if (t.localEulerAngles != Vector3.zero) parts.Add("rot=" + t.localEulerAngles);
            if (t.localPosition != Vector3.zero) parts.Add("pos=" + t.localPosition);
            if (t is RectTransform rect && rect.sizeDelta != Vector2.zero) parts.Add("size=" + rect.sizeDelta);
            m_Out.WriteLine(string.Join(" ", parts));
            // Inactive children are left out, together with everything below them.
            foreach (Transform child in t)
                if (child.gameObject.activeSelf) Print(child, depth + 1);
        }
    }
}
