/*
 * Builds scene objects, UI elements and placeholder assets in code. Sprite, Clip, Anim and
 * Material go through one shared cache, so every request for the same type and name returns the
 * same object. Ui underlies Label, Image, Button, Slider and Page, and MenuButton and Message put
 * MenuButton components on buttons made by Button. UiPrefab builds a UI root inside
 * EngineHost.CreatePrefab, while Menu and Effect only fill MenuManager records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;

namespace Example
{
    /// <summary>
    /// Small helpers that put objects together in code, as the engine's editor would: scene objects,
    /// UI elements and blank placeholder art.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// Keys join the type name and the asset name, so Sprite("star") is stored under
        /// "Spritestar" and cannot collide with a Material or AudioClip named "star".
        /// </summary>
        static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// Calls create only on a miss and stores the result before returning it, so later calls
        /// with the same name return the first object even when their other arguments differ: after
        /// Clip("beep"), Clip("beep", 2) still returns the one-second clip.
        /// </summary>
        static T Asset<T>(string name, Func<T> create) where T : UnityEngine.Object
        {
            if (!assets.TryGetValue(typeof(T).Name + name, out UnityEngine.Object found))
            {
                found = assets[typeof(T).Name + name] = create();
            }
            return (T)found;
        }

        public static Sprite Sprite(string name) { return Asset(name, () => new Sprite(name)); }

        public static AudioClip Clip(string name, float length = 1f) { return Asset(name, () => new AudioClip(name, length)); }

        public static AnimationClip Anim(string name, float length = 1f) { return Asset(name, () => new AnimationClip(name, length)); }

        public static Material Material(string name) { return Asset(name, () => new Material(name)); }

        /// <summary>
        /// Names run from prefix + 0 to prefix + (count - 1), each through the cache: Sprites("park
        /// ", 5) yields "park 0" to "park 4", and a count of 0 yields an empty array.
        /// </summary>
        public static Sprite[] Sprites(string prefix, int count)
        {
            var result = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = Sprite(prefix + i);
            }
            return result;
        }

        public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

        /// <summary>A scene object at a local position under parent.</summary>
        public static GameObject Node(string name, Transform parent, Vector3 localPosition = default(Vector3))
        {
            var go = new GameObject(name);
            // With worldPositionStays false, the local position set next is relative to parent; a
            // null parent leaves the object at the scene root.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>
        /// The tag goes on the GameObject, not the collider; a null tag leaves the object's tag as
        /// it was.
        /// </summary>
        public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false, string tag = null)
        {
            var box = go.Add<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            if (tag != null)
            {
                go.tag = tag;
            }
            return box;
        }

        public static MeshRenderer Mesh(GameObject go, string material)
        {
            var mr = go.Add<MeshRenderer>();
            // Unlike Material(name), this makes a fresh Material on every call instead of taking
            // one from the cache.
            mr.sharedMaterial = new Material(material);
            return mr;
        }

        /// <summary>A prefab whose root is a UI element.</summary>
        public static GameObject UiPrefab(string name, Action<GameObject> build)
        {
            // root is set only inside the callback, so the value returned is null unless
            // CreatePrefab has run the callback by the time it returns; the root has no parent.
            GameObject root = null;
            EngineHost.CreatePrefab(name + "Asset", holder =>
            {
                root = Ui(name, null);
                build(root);
            });
            return root;
        }

        /// <summary>A UI element; x and y are its screen position, w and h its size.</summary>
        public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 160, float h = 40, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var rt = go.GetComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.sizeDelta = new Vector2(w, h);
            // The world position is set after parenting, so x and y stay screen coordinates
            // whatever the parent: Ui("Hud", canvas, 640, 360, 1280, 720) sits at 640, 360 with a
            // 1280 by 720 size.
            rt.position = new Vector3(x, y, 0);
            // Deactivating comes last, so inactive elements still get their parent, size and
            // position.
            go.SetActive(active);
            return go;
        }

        public static Text Label(string name, Transform parent, string text, float x = 0, float y = 0, bool active = true)
        {
            var label = Ui(name, parent, x, y, 160, 30, active).Add<Text>();
            label.text = text;
            label.color = Color.white;
            return label;
        }

        public static Image Image(string name, Transform parent, string sprite = null, float x = 0, float y = 0, bool active = true)
        {
            var image = Ui(name, parent, x, y, 60, 60, active).Add<Image>();
            // A null sprite name leaves the image without a sprite rather than asking the cache
            // for one.
            image.sprite = sprite == null ? null : Sprite(sprite);
            image.color = Color.white;
            return image;
        }

        public static Image[] Images(string prefix, Transform parent, int count, bool active = true)
        {
            var result = new Image[count];
            for (int i = 0; i < count; i++)
            {
                // Element i is named prefix + i, shows the sprite of that same name and sits 40
                // units right of the one before: with prefix "life" and count 3, life0, life1 and
                // life2 are at x 0, 40 and 80.
                result[i] = Image(prefix + i, parent, prefix + i, 40 * i, 0, active);
            }
            return result;
        }

        /// <summary>A button with a "Text" label child.</summary>
        public static Button Button(string name, Transform parent, string label, float x = 0, float y = 0, bool active = true)
        {
            GameObject go = Ui(name, parent, x, y, 160, 40, active);
            // The Image gives the button its graphic; the "Text" child is placed at the same x and
            // y so it sits on the button.
            go.Add<Image>();
            var button = go.Add<Button>();
            Label("Text", go.transform, label, x, y);
            return button;
        }

        /// <summary>A button that opens or closes menus through MenuButton.</summary>
        public static MenuButton MenuButton(string name, Transform parent, string label, MenuButton.ButtonType type, int menu = 0, float x = 0, float y = 0)
        {
            var mb = Button(name, parent, label, x, y).gameObject.Add<MenuButton>();
            mb.buttonType = type;
            mb.menuIndex = menu;
            return mb;
        }

        public static Slider Slider(string name, Transform parent, float min, float max, bool whole, float x = 0, float y = 0)
        {
            var slider = Ui(name, parent, x, y, 200, 30).Add<Slider>();
            slider.minValue = min;
            slider.maxValue = max;
            slider.wholeNumbers = whole;
            return slider;
        }

        /// <summary>A menu page of a MenuManager: inactive until MenuManager opens it.</summary>
        public static GameObject Page(string name, Transform canvas) { return Ui(name, canvas, 0, 0, 1280, 720); }

        public static MenuManager.Menu Menu(string name, GameObject page, float timeScale = 1f, params MenuManager.ObjectEffect[] onActive)
        {
            return new MenuManager.Menu
            {
                name = name,
                menu = page,
                timeScale = timeScale,
                menuActive = onActive,
                menuInActive = new MenuManager.ObjectEffect[0]
            };
        }

        public static MenuManager.ObjectEffect Effect(GameObject go, bool enable)
        {
            return new MenuManager.ObjectEffect { gameObject = go, enable = enable };
        }

        /// <summary>A message window: title, text, a confirm and (optionally) a cancel button that also close it.</summary>
        public static MessageMenu Message(GameObject page, MessageType type, string confirm, string cancel = null)
        {
            // Title and text sit at y 500 and 400; confirm is at x 540 and the optional cancel at
            // 740, both at y 250, and their names start with page.name so two message pages do not
            // produce equal paths.
            var message = page.Add<MessageMenu>();
            message.messageType = type;
            message.titelText = Label("Title", page.transform, "", 640, 500);
            message.text = Label("Message", page.transform, "", 640, 400);
            message.conformButton = Button(page.name + "Confirm", page.transform, confirm, 540, 250);
            // global:: makes MenuButton name the type, since inside Build that simple name in an
            // expression refers to the Build.MenuButton method; CloseCurrentMenu makes each button
            // close the window as well.
            message.conformButton.gameObject.Add<MenuButton>().buttonType = global::MenuButton.ButtonType.CloseCurrentMenu;
            if (cancel != null)
            {
                message.cancelButton = Button(page.name + "Cancel", page.transform, cancel, 740, 250);
                message.cancelButton.gameObject.Add<MenuButton>().buttonType = global::MenuButton.ButtonType.CloseCurrentMenu;
            }
            return message;
        }
    }
}
