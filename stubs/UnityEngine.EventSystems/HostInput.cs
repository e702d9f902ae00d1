// Stand-in only (not Unity API): the host's hands on the game (the player's show/click/drag/key
// commands). It reads the open UI and acts only as a person's mouse and keyboard would: through
// PointerSimulator (the event system's pointer events) and the keyboard device (input actions, and
// the UI module's navigate/submit/cancel to the selected object). Actions are queued and happen at the
// start of the coming frames, one step a frame, as input arrives in Unity: a click is a press in one
// frame and a release in the next; a key is down for one frame; a drag presses, moves over the source,
// moves onto the target, holds there for some frames and releases. Run the loop (EngineLoop) after a
// command for it to take effect.
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class HostInput
    {
        /// <summary>Frames a drag holds over its target before the release (Unity sees a real drag: 0.1 s).</summary>
        public const int DragHoldFrames = 6;

        private static readonly Queue<Action> s_Steps = new Queue<Action>();
        private static bool s_Hooked;

        private static void Hook()
        {
            if (s_Hooked)
            {
                return;
            }
            s_Hooked = true;
            EngineLoop.BeforeUpdate += RunStep;
            EngineLoop.Resetting += () => s_Steps.Clear();
        }

        private static void Enqueue(Action step)
        {
            Hook();
            s_Steps.Enqueue(step);
        }

        private static void RunStep()
        {
            if (s_Steps.Count == 0)
            {
                return;
            }
            Action step = s_Steps.Dequeue();
            try
            {
                step();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- Reading the screen ------------------------------------------------------------------

        private sealed class Entry
        {
            public GameObject go;
            public string path;
            public string kind;
            public string text;
            public Selectable selectable;
        }

        /// <summary>
        /// The open UI, one line an object, in hierarchy order: every active object under an active
        /// root holding an interactable Selectable the pointer can reach (its kind and label, [on]/[off]
        /// for a toggle), a visible non-empty TMP text (kind Text), or a pointer target that is no
        /// Selectable (kind Target, with the events it takes). Format: "path | Kind | text".
        /// </summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (Entry e in Collect())
            {
                if (e.kind == null)
                {
                    continue;
                }
                int count;
                seen.TryGetValue(e.path, out count);
                seen[e.path] = ++count;
                sb.Append(e.path).Append(count > 1 ? "#" + count : "").Append(" | ").Append(e.kind);
                if (!string.IsNullOrEmpty(e.text))
                {
                    sb.Append(" | ").Append(e.text);
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        private static List<Entry> Collect()
        {
            List<Entry> entries = new List<Entry>();
            HashSet<TMP_Text> usedLabels = new HashSet<TMP_Text>();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (root != null && root.activeInHierarchy)
                {
                    Walk(root.transform, root.name, 1f, entries, usedLabels);
                }
            }
            return entries;
        }

        private static void Walk(Transform t, string path, float alpha, List<Entry> entries, HashSet<TMP_Text> usedLabels)
        {
            GameObject go = t.gameObject;
            if (go == null || !go.activeSelf)
            {
                return;
            }
            foreach (CanvasGroup g in go.GetComponents<CanvasGroup>())
            {
                if (g.enabled)
                {
                    alpha = g.ignoreParentGroups ? g.alpha : alpha * g.alpha;
                }
            }
            if (alpha <= 0.001f)
            {
                // Fully transparent: nothing under it can be seen.
                return;
            }
            Entry entry = new Entry { go = go, path = path };
            Describe(entry, usedLabels);
            entries.Add(entry);
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                Walk(child, path + "/" + child.gameObject.name, alpha, entries, usedLabels);
            }
        }

        private static void Describe(Entry entry, HashSet<TMP_Text> usedLabels)
        {
            GameObject go = entry.go;
            bool reachable = PointerSimulator.IsReachable(go);
            Selectable selectable = null;
            foreach (Selectable s in go.GetComponents<Selectable>())
            {
                if (s.isActiveAndEnabled)
                {
                    selectable = s;
                    break;
                }
            }
            entry.selectable = selectable;
            if (selectable != null && selectable.IsInteractable() && reachable)
            {
                entry.kind = KindOf(selectable);
                entry.text = ControlText(selectable, usedLabels);
                return;
            }
            foreach (TMP_Text text in go.GetComponents<TMP_Text>())
            {
                if (!usedLabels.Contains(text) && IsVisibleText(text))
                {
                    usedLabels.Add(text);
                    entry.kind = "Text";
                    entry.text = Flatten(text.text);
                    return;
                }
            }
            if (reachable && selectable == null)
            {
                string events = TargetEvents(go);
                if (events != null)
                {
                    entry.kind = "Target";
                    TMP_Text label = FindLabel(go);
                    if (label != null)
                    {
                        usedLabels.Add(label);
                        entry.text = Flatten(label.text) + " (" + events + ")";
                    }
                    else
                    {
                        entry.text = "(" + events + ")";
                    }
                }
            }
        }

        private static string KindOf(Selectable s)
        {
            if (s is TMP_InputField)
            {
                return "InputField";
            }
            if (s is TMP_Dropdown)
            {
                return "Dropdown";
            }
            if (s is Toggle)
            {
                return "Toggle";
            }
            if (s is Slider)
            {
                return "Slider";
            }
            if (s is Scrollbar)
            {
                return "Scrollbar";
            }
            if (s is Button)
            {
                return "Button";
            }
            return "Selectable";
        }

        private static string ControlText(Selectable s, HashSet<TMP_Text> usedLabels)
        {
            TMP_InputField input = s as TMP_InputField;
            if (input != null)
            {
                MarkLabels(s.gameObject, usedLabels);
                return "\"" + Flatten(input.text) + "\"" + (input.isFocused ? " [focused]" : "");
            }
            TMP_Dropdown dropdown = s as TMP_Dropdown;
            if (dropdown != null)
            {
                MarkLabels(s.gameObject, usedLabels, true);
                List<string> names = new List<string>();
                foreach (TMP_Dropdown.OptionData o in dropdown.options)
                {
                    names.Add(o.text);
                }
                string chosen = dropdown.value >= 0 && dropdown.value < names.Count ? names[dropdown.value] : "";
                return Flatten(chosen) + " (options: " + Flatten(string.Join(", ", names)) + ")";
            }
            Slider slider = s as Slider;
            if (slider != null)
            {
                return "value " + slider.value + " of " + slider.minValue + ".." + slider.maxValue;
            }
            Scrollbar scrollbar = s as Scrollbar;
            if (scrollbar != null)
            {
                return "value " + scrollbar.value;
            }
            TMP_Text label = FindLabel(s.gameObject);
            string text = "";
            if (label != null)
            {
                usedLabels.Add(label);
                text = Flatten(label.text);
            }
            Toggle toggle = s as Toggle;
            if (toggle != null)
            {
                text = (text.Length > 0 ? text + " " : "") + (toggle.isOn ? "[on]" : "[off]");
            }
            return text;
        }

        /// <summary>Marks the texts under a control as its own (an input field's text, a dropdown's caption).</summary>
        private static void MarkLabels(GameObject go, HashSet<TMP_Text> usedLabels, bool skipList = false)
        {
            foreach (TMP_Text t in go.GetComponentsInChildren<TMP_Text>())
            {
                if (skipList && IsUnder(t.transform, go.transform, "Dropdown List"))
                {
                    continue;
                }
                usedLabels.Add(t);
            }
        }

        private static bool IsUnder(Transform t, Transform top, string name)
        {
            while (t != null && t != top)
            {
                if (t.gameObject.name == name)
                {
                    return true;
                }
                t = t.parent;
            }
            return false;
        }

        /// <summary>The first visible text on the object or under it, not going into other Selectables.</summary>
        private static TMP_Text FindLabel(GameObject go)
        {
            foreach (TMP_Text text in go.GetComponents<TMP_Text>())
            {
                if (IsVisibleText(text))
                {
                    return text;
                }
            }
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject child = t.GetChild(i).gameObject;
                if (!child.activeSelf || child.GetComponents<Selectable>().Length > 0)
                {
                    continue;
                }
                TMP_Text found = FindLabel(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static bool IsVisibleText(TMP_Text text)
        {
            return text != null && text.isActiveAndEnabled && text.color.a > 0.001f
                && !string.IsNullOrWhiteSpace(TMP_Text.StripTags(text.text));
        }

        private static string Flatten(string s)
        {
            string plain = TMP_Text.StripTags(s ?? "").Replace("\r", "").Trim().Replace("\n", " / ");
            return plain.Length > 160 ? plain.Substring(0, 157) + "..." : plain;
        }

        /// <summary>The pointer events a non-Selectable object takes ("click, drag, drop"), or null.</summary>
        private static string TargetEvents(GameObject go)
        {
            bool click = false;
            bool drag = false;
            bool drop = false;
            bool hover = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled)
                {
                    continue;
                }
                EventTrigger trigger = c as EventTrigger;
                if (trigger != null)
                {
                    foreach (EventTrigger.Entry e in trigger.triggers)
                    {
                        switch (e.eventID)
                        {
                            case EventTriggerType.PointerClick:
                            case EventTriggerType.PointerDown:
                            case EventTriggerType.PointerUp:
                                click = true;
                                break;
                            case EventTriggerType.BeginDrag:
                            case EventTriggerType.Drag:
                            case EventTriggerType.EndDrag:
                                drag = true;
                                break;
                            case EventTriggerType.Drop:
                                drop = true;
                                break;
                            case EventTriggerType.PointerEnter:
                            case EventTriggerType.PointerExit:
                                hover = true;
                                break;
                        }
                    }
                    continue;
                }
                click |= c is IPointerClickHandler || c is IPointerDownHandler;
                drag |= c is IBeginDragHandler || c is IDragHandler;
                drop |= c is IDropHandler;
                hover |= c is IPointerEnterHandler;
            }
            List<string> parts = new List<string>();
            if (click)
            {
                parts.Add("click");
            }
            if (drag)
            {
                parts.Add("drag");
            }
            if (drop)
            {
                parts.Add("drop");
            }
            if (parts.Count == 0)
            {
                // Hover-only targets are left out: they would flood the list.
                return null;
            }
            return string.Join(", ", parts);
        }

        // ---- Finding an object by name -----------------------------------------------------------

        /// <summary>want: 0 click, 1 drag source, 2 drop target.</summary>
        private static GameObject Find(string name, int want)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            name = name.Trim();
            List<Entry> entries = Collect();
            List<Entry> matches = Match(entries, name, StringComparison.Ordinal);
            if (matches.Count == 0)
            {
                matches = Match(entries, name, StringComparison.OrdinalIgnoreCase);
            }
            int hash = name.LastIndexOf('#');
            int nth;
            if (matches.Count == 0 && hash > 0 && int.TryParse(name.Substring(hash + 1), out nth) && nth > 0)
            {
                // "path#n": the n-th of the objects that share that path, as Show numbers them.
                string path = name.Substring(0, hash);
                List<Entry> same = Match(entries, path, StringComparison.Ordinal).FindAll(e => e.kind != null);
                Entry picked = nth <= same.Count ? same[nth - 1] : null;
                return picked != null && Rank(picked, want) > 0 ? picked.go : null;
            }
            Entry best = null;
            int bestRank = -1;
            foreach (Entry e in matches)
            {
                int rank = Rank(e, want);
                if (rank > bestRank || rank == bestRank && best.path != e.path)
                {
                    bestRank = rank;
                    best = e;
                }
            }
            return best != null && bestRank > 0 ? best.go : null;
        }

        private static List<Entry> Match(List<Entry> entries, string name, StringComparison cmp)
        {
            List<Entry> byPath = new List<Entry>();
            List<Entry> byName = new List<Entry>();
            List<Entry> byText = new List<Entry>();
            foreach (Entry e in entries)
            {
                if (string.Equals(e.path, name, cmp) || e.path.EndsWith("/" + name, cmp))
                {
                    byPath.Add(e);
                }
                else if (string.Equals(e.go.name, name, cmp))
                {
                    byName.Add(e);
                }
                else if (e.kind != null && e.text != null && (string.Equals(e.text, name, cmp) || string.Equals(StripState(e.text), name, cmp)))
                {
                    byText.Add(e);
                }
            }
            if (byPath.Count > 0)
            {
                return byPath;
            }
            return byName.Count > 0 ? byName : byText;
        }

        private static string StripState(string text)
        {
            return text.Replace(" [on]", "").Replace(" [off]", "").Replace("[on]", "").Replace("[off]", "").Trim();
        }

        private static int Rank(Entry e, int want)
        {
            if (!PointerSimulator.IsReachable(e.go))
            {
                return 0;
            }
            if (e.selectable != null && e.selectable.IsInteractable())
            {
                return want == 2 && ExecuteEvents.GetEventHandler<IDropHandler>(e.go) == null ? 2 : 3;
            }
            bool handles;
            switch (want)
            {
                case 1:
                    handles = ExecuteEvents.GetEventHandler<IDragHandler>(e.go) != null
                        || ExecuteEvents.GetEventHandler<IBeginDragHandler>(e.go) != null;
                    break;
                case 2:
                    handles = ExecuteEvents.GetEventHandler<IDropHandler>(e.go) != null;
                    break;
                default:
                    handles = ExecuteEvents.GetEventHandler<IPointerClickHandler>(e.go) != null
                        || ExecuteEvents.GetEventHandler<IPointerDownHandler>(e.go) != null;
                    break;
            }
            return handles ? 2 : 1;
        }

        private static bool Alive(GameObject go)
        {
            return go != null && go.activeInHierarchy;
        }

        // ---- Acting ------------------------------------------------------------------------------

        /// <summary>
        /// Clicks an object (see Find) with the left button: the pointer moves onto it and presses in
        /// the next frame, releases in the frame after. False if no reachable object has that name.
        /// </summary>
        public static bool Click(string name)
        {
            GameObject target = Find(name, 0);
            if (target == null)
            {
                return false;
            }
            Enqueue(() =>
            {
                if (Alive(target))
                {
                    PointerSimulator.Press(target);
                }
            });
            Enqueue(() => PointerSimulator.Release());
            return true;
        }

        /// <summary>
        /// Drags from one object onto another with the left button: press on from; move (the drag
        /// begins); move onto to; hold there DragHoldFrames frames; release (drop on to, end of drag).
        /// False if either is not found.
        /// </summary>
        public static bool Drag(string from, string to)
        {
            GameObject source = Find(from, 1);
            GameObject target = Find(to, 2);
            if (source == null || target == null)
            {
                return false;
            }
            Enqueue(() =>
            {
                if (Alive(source))
                {
                    PointerSimulator.Press(source);
                }
            });
            Enqueue(() => PointerSimulator.DragTo(null));
            Enqueue(() => PointerSimulator.DragTo(Alive(target) ? target : null));
            for (int i = 0; i < DragHoldFrames; i++)
            {
                Enqueue(() => PointerSimulator.DragTo(null));
            }
            Enqueue(() => PointerSimulator.Release());
            return true;
        }

        /// <summary>
        /// Moves the pointer onto an object (see Find) and leaves it there, as a person's mouse resting
        /// on it: enter (and exit from what it left) go to their handlers. False if no reachable
        /// object has that name.
        /// </summary>
        public static bool Hover(string name)
        {
            GameObject target = Find(name, 0);
            if (target == null)
            {
                return false;
            }
            Enqueue(() => PointerSimulator.MoveTo(Alive(target) ? target : null));
            return true;
        }

        /// <summary>
        /// Presses a key for one frame: a keyboard key by Unity's name or a common one ("escape"/"esc",
        /// "enter"/"return", "space", "up", "a", "1", "f1", "&lt;Keyboard&gt;/tab"), performing every enabled
        /// action bound to it; Enter, Escape and the arrows also reach the selected object as submit,
        /// cancel and move through the UI actions. Mouse: "leftclick"/"rightclick"/"middleclick" where the
        /// pointer is, "wheelup"/"wheeldown". Else the name of an enabled action presses its first key.
        /// Else, with an input field focused, the text is typed into it. False if none of these fits.
        /// </summary>
        public static bool Key(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            string n = name.Trim();
            switch (n.ToLowerInvariant())
            {
                case "leftclick":
                case "mouseleft":
                case "click":
                    return MouseClick(PointerEventData.InputButton.Left);
                case "rightclick":
                case "mouseright":
                    return MouseClick(PointerEventData.InputButton.Right);
                case "middleclick":
                case "mousemiddle":
                    return MouseClick(PointerEventData.InputButton.Middle);
                case "wheelup":
                case "scrollup":
                    Enqueue(() => PointerSimulator.Scroll(1f));
                    return true;
                case "wheeldown":
                case "scrolldown":
                    Enqueue(() => PointerSimulator.Scroll(-1f));
                    return true;
            }
            Keyboard keyboard = Keyboard.current;
            KeyControl key = keyboard.FindKey(n);
            if (key == null)
            {
                key = KeyOfAction(n);
            }
            if (key != null)
            {
                string keyName = key.name;
                Enqueue(() => Keyboard.current.Press(keyName));
                Enqueue(() => Keyboard.current.Release(keyName));
                return true;
            }
            if (FocusedInputField() != null)
            {
                Enqueue(() => Keyboard.current.TypeText(n));
                return true;
            }
            return false;
        }

        private static bool MouseClick(PointerEventData.InputButton button)
        {
            Enqueue(() => PointerSimulator.Press(PointerSimulator.hoveredObject, button));
            Enqueue(() => PointerSimulator.Release(button));
            return true;
        }

        private static KeyControl KeyOfAction(string actionName)
        {
            foreach (InputAction action in InputSystem.InputSystem.enabledActions)
            {
                if (!string.Equals(action.name, actionName, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(action.ToString(), actionName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                foreach (InputControl c in action.controls)
                {
                    KeyControl k = c as KeyControl;
                    if (k != null)
                    {
                        return k;
                    }
                }
            }
            return null;
        }

        private static TMP_InputField FocusedInputField()
        {
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            if (selected == null)
            {
                return null;
            }
            foreach (TMP_InputField field in selected.GetComponents<TMP_InputField>())
            {
                if (field.isFocused)
                {
                    return field;
                }
            }
            return null;
        }
    }
}
