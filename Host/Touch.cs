// The start's touch screen, keyboard and app switch: shows what a finger can aim at (the objects, the stone board)
// and gives what a finger gives (taps, press-move-release at a screen point, typing into a field), the back key and
// the app going to the background and back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Minonix.Client.Battle;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.DropAreas;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        private static readonly string[] MouseMessages = { "OnMouseDown", "OnMouseDrag", "OnMouseUp", "OnMouseUpAsButton" };

        // The layers the code aims its own rays at (a guardian card's cells).
        private static readonly int AimedLayers = LayerMask.GetMask("BattleFieldCell", "Tutorial");

        /// <summary>
        /// Each object a finger can reach, as "tap|touch|type NAME K  PATH  (X, Y)": K tells same-named ones apart (the
        /// topmost popup's first), X Y is its screen point.
        /// </summary>
        public static string[] Tappable()
        {
            var lines = new List<string>();
            foreach (var kind in new[] { "tap", "touch", "type" })
            {
                foreach (var group in Reachable(kind).GroupBy(x => x.name))
                {
                    var k = 0;
                    foreach (var target in group)
                    {
                        var point = ScreenPoint(target.gameObject);
                        lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}  {3}  ({4:F0}, {5:F0})",
                            kind, group.Key, ++k, PathOf(target.transform), point.x, point.y));
                    }
                }
            }
            return lines.ToArray();
        }

        /// <summary>
        /// Taps an object: "NAME" the first of that name, "NAME K" the K-th (as `list` counts them), "PARENT/NAME" the
        /// one under that parent; one in the topmost popup (the one opened last) before the ones below it and the
        /// screens. Its tk2dUIItem is clicked, its Button pressed, its Toggle switched or, as the event system does, its
        /// pointer click given.
        /// </summary>
        public static bool Tap(string name)
        {
            var target = Find("tap", name);
            if (target == null)
            {
                return false;
            }

            var item = target as tk2dUIItem;
            var button = target as Button;
            var toggle = target as Toggle;
            // As in the engine, an exception in a touch handler is logged and the frame goes on.
            try
            {
                if (item != null) item.SimulateClick();
                else if (button != null) button.onClick.Invoke();
                else if (toggle != null) toggle.isOn = !toggle.isOn;
                else ((IPointerClickHandler)target).OnPointerClick(new PointerEventData(null) { position = ScreenPoint(target.gameObject) });
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        /// <summary>
        /// A finger put down on the K-th object of that name that takes touches (OnMouse*) and lifted again: the
        /// object under the finger there gets them. Gives the name of that object, or null when there is none of that name.
        /// </summary>
        public static string Touch(string name, int k = 1)
        {
            var target = Find("touch", name, k);
            if (target == null)
            {
                return null;
            }
            var point = ScreenPoint(target.gameObject);
            var under = Physics.UnderPointer(point);
            Press(point.x, point.y);
            Frames(2);
            Release();
            Frames(2);
            return under == null ? "" : under.name;
        }

        /// <summary>
        /// The finger goes down at a screen point; it stays down until Release.
        /// </summary>
        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.SetMouseButton(0, true);
        }

        /// <summary>
        /// The finger (down or not) moves to a screen point.
        /// </summary>
        public static void Move(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y);
        }

        /// <summary>
        /// The finger is lifted where it is.
        /// </summary>
        public static void Release()
        {
            Input.SetMouseButton(0, false);
        }

        /// <summary>
        /// The finger goes down at one point, slides to the other over a few frames and is lifted there.
        /// </summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            Press(x1, y1);
            Frames(2);
            const int steps = 8;
            for (var i = 1; i <= steps; i++)
            {
                Move(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
                Frames(1);
            }
            Frames(4);
            Release();
            Frames(2);
        }

        /// <summary>
        /// Types text into the input field of that name ("NAME", "NAME K" or "PARENT/NAME"), as its keyboard does; the two
        /// characters \b are its backspace.
        /// </summary>
        public static bool Type(string name, string text)
        {
            var field = Find("type", name) as InputField;
            if (field == null)
            {
                return false;
            }
            field.Type(text.Replace("\\b", "\b"));
            return true;
        }

        /// <summary>
        /// The app goes to the background.
        /// </summary>
        public static void Pause()
        {
            EngineLoop.Pause(true);
        }

        /// <summary>
        /// The app comes back from the background.
        /// </summary>
        public static void Resume()
        {
            EngineLoop.Pause(false);
        }

        /// <summary>
        /// The back key (Escape), down for one frame.
        /// </summary>
        public static void Back()
        {
            Input.SetKey(KeyCode.Escape, true);
            Frames(1);
            Input.SetKey(KeyCode.Escape, false);
        }

        /// <summary>
        /// The battle's stone board: a line per row (row 0 at the top) of its stones' colours, each with its cell's screen
        /// point; none outside a battle.
        /// </summary>
        public static string[] Board()
        {
            var view = Object.FindObjectOfType<StoneBoardView>();
            if (view == null || BattleGame.Instance == null || BattleGame.Instance.StoneBoardController == null)
            {
                return new string[0];
            }
            var stones = BattleGame.Instance.StoneBoardController.Model.Stones;
            return Enumerable.Range(0, stones.GetLength(0)).Select(row => row + ": " + string.Join(" ", Enumerable.Range(0, stones.GetLength(1)).Select(col =>
            {
                var point = Camera.main.WorldToScreenPoint(view.transform.TransformPoint(view.GetPositionFromGridPosition(row, col)));
                var stone = stones[row, col];
                return string.Format(CultureInfo.InvariantCulture, "{0}({1:F0},{2:F0})", stone == null ? "-" : stone.Color.ToString().Substring(0, 1), point.x, point.y);
            }))).ToArray();
        }

        /// <summary>
        /// The parts of the active objects that take taps (tk2dUIItem, Button, Toggle, a pointer click), touches (a collider with a
        /// behaviour that has OnMouse* messages, or on a layer the code aims its rays at) or typing (InputField), found as the engine finds objects (asking an
        /// object for a part it lacks would give a blank one); the topmost popup's first, then the lower ones', then
        /// the screens'.
        /// </summary>
        private static IEnumerable<Component> Reachable(string kind)
        {
            IEnumerable<Component> found;
            if (kind == "tap")
                found = Object.FindObjectsOfType<Behaviour>().Where(x => x is tk2dUIItem || x is Button || x is Toggle || x is IPointerClickHandler);
            else if (kind == "type")
                found = Object.FindObjectsOfType<InputField>();
            else
                found = Object.FindObjectsOfType<Collider>().Where(x => x.enabled && ((1 << x.gameObject.layer & AimedLayers) != 0
                    || x.GetComponents<MonoBehaviour>().Any(b => b.enabled && TakesTouches(b.GetType()))));
            var views = Object.FindObjectOfType<ViewManager>();
            Func<Component, int> popup = x =>
            {
                if (views == null || x.transform.root != views.transform) return 0;
                var view = x.GetComponentInParent<AbstractView>();
                return view == null ? 1 : 1 + EngineLoop.ShownOrder(view.gameObject);
            };
            return found.OrderByDescending(popup).ToArray();
        }

        private static bool TakesTouches(System.Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                if (MouseMessages.Any(m => type.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null) != null))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// "NAME", "NAME K" (the K-th, from 1) or "PARENT/NAME" (NAME with PARENT above it); a name may itself end in a number.
        /// </summary>
        private static Component Find(string kind, string spec)
        {
            var k = spec.LastIndexOf(' ');
            int count;
            return Find(kind, spec, 1) ?? (k > 0 && int.TryParse(spec.Substring(k + 1), out count) ? Find(kind, spec.Substring(0, k), count) : null);
        }

        private static Component Find(string kind, string spec, int k)
        {
            var path = spec.Split('/');
            return Reachable(kind).Where(x => x.name == path[path.Length - 1] && Under(x.transform.parent, path, path.Length - 2)).Skip(k - 1).FirstOrDefault();
        }

        private static bool Under(Transform parent, string[] path, int i)
        {
            for (; i >= 0; parent = parent.parent)
            {
                if (parent == null) return false;
                if (parent.name == path[i]) i--;
            }
            return true;
        }

        private static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        private static Vector3 ScreenPoint(GameObject go)
        {
            var collider = go.GetComponents<Collider>().FirstOrDefault();
            return Camera.main.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
        }

        /// <summary>
        /// The deck builder's layout, which a finger needs to drag a card out of a deck and back: each deck a column of
        /// slots on the left (guardians above spells, below the guardians' last slot), a slot's card in front of its
        /// picture; the pools to their right, their cards in front of the list; the pools' area takes a card dragged out
        /// of a deck, and each deck's area (and each slot) a card dragged from its pool, both behind the cards.
        /// </summary>
        private static void DeckBuilderValues(GameObject map)
        {
            var builder = map.GetComponentInChildren<DeckBuilderScreenView>(true);
            foreach (var kind in new[] { "guardians", "spells" })
            {
                var deck = (DeckView)GetField(builder, "_" + kind + "DeckView");
                deck.transform.position = new Vector3(-7f, kind == "guardians" ? 3.5f : -2f, 0f);
                SetField(GetField(deck, "_deckViewSettings"), "ItemsShift", new Vector3(0f, 0f, -1f));
                var settings = deck.ItemPrefab.Settings;
                settings.DropArea = deck.ItemPrefab.gameObject.AddComponent<SlotDropArea>();
                foreach (var card in new BaseScrollViewItem[] { settings.GuardianCardPrefab, settings.SpellCardPrefab })
                    card.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -0.5f);

                var pool = (Component)GetField(builder, "_" + kind + "List");
                pool.transform.position = new Vector3(-2f, 2.5f, 0f);
                pool.GetComponent<BoxCollider>().center = Vector3.forward;
                var collection = kind == "guardians" ? (Component)deck.GuardiansCollectionDropArea : deck.SpellsCollectionDropArea;
                collection.transform.position = new Vector3(2f, 0f, 0f);
                collection.GetComponent<BoxCollider>().size = new Vector3(9f, 10f, 1f);
                collection.GetComponent<BoxCollider>().center = Vector3.forward;
                var area = new GameObject(kind + "DeckDropArea").AddComponent<BoxCollider>();
                area.transform.SetParent(builder.transform);
                area.transform.position = deck.transform.position + new Vector3(0.5f, -2f, 0f);
                area.size = new Vector3(3.5f, 5f, 1f);
                area.center = Vector3.forward;
                SetField(pool, "_mainDropArea", area.gameObject.AddComponent<SlotDropArea>());
            }
        }

        /// <summary>
        /// Frames at the Host's pace, so what runs on frame time moves as it does between commands.
        /// </summary>
        private static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                EngineLoop.RunFrame();
                Thread.Sleep(33);
            }
        }
    }
}
