/*
 * Creates scene content from code: plain and UI game objects, components configured through a
 * callback, labelled buttons, audio clips, sprites and colours. Obj and UI create and parent the
 * objects, and the Add extension attaches a component, runs the setup callback and returns the
 * component so that calls can chain.
 */
using System;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>What the Unity editor does for a designer: objects, components and placeholder assets.</summary>
    static class Build
    {
        /// <summary>
        /// SetParent with worldPositionStays false, so x and y are local to the parent. The tag is
        /// set only when given, but the layer is always set, to 0 by default.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, int layer = 0)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, 0);
            if (tag != null) g.tag = tag;
            g.layer = layer;
            return g;
        }

        public static GameObject UI(string name, Transform parent, bool active = true)
        {
            // Passing RectTransform to the constructor makes the object a UI element from the
            // start. With active false the object starts inactive.
            var g = new GameObject(name, typeof(RectTransform));
            if (parent != null) g.transform.SetParent(parent, false);
            g.SetActive(active);
            return g;
        }

        public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
        {
            // The callback runs right after AddComponent and before the component is returned, so
            // fields can be set in the same expression.
            T c = g.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = UI(name, parent).Add<Text>(x => x.text = text);
            // A CanvasRenderer is added next to the Text; Commands.Show reads its cull flag to
            // skip hidden texts.
            t.gameObject.Add<CanvasRenderer>();
            return t;
        }

        public static TextMeshProUGUI Tmp(string name, Transform parent, string text = "") =>
            UI(name, parent).Add<TextMeshProUGUI>(x => x.text = text);

        public static Image Image(string name, Transform parent, Color? color = null)
        {
            var i = UI(name, parent).Add<Image>(x => x.color = color ?? Color.white);
            i.gameObject.Add<CanvasRenderer>();
            return i;
        }

        /// <summary>A button with its image and a TextMeshPro label.</summary>
        public static Button Button(string name, Transform parent, string label = null, bool interactable = true)
        {
            // The Image is added before the label child and the Button. The label text falls back
            // to the object's name, and it is named after the button with "Label" appended.
            GameObject g = UI(name, parent);
            g.Add<Image>();
            Tmp(name + "Label", g.transform, label ?? name);
            return g.Add<Button>(b => b.interactable = interactable);
        }

        /// <summary>
        /// The length is seconds times 44100 samples, mono, truncated to an int: for example, 180
        /// seconds gives 7,938,000 samples.
        /// </summary>
        public static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

        public static Sprite Sprite(string name) => new Sprite { name = name };

        /// <summary>
        /// Returns whatever Engine.MarkPrefab returns for the object.
        /// </summary>
        public static GameObject Prefab(GameObject g) => Engine.MarkPrefab(g);

        /// <summary>
        /// The bytes go through Color32, whose conversion to Color maps 0–255 to 0–1: for example,
        /// 255 becomes 1 and 0 stays 0.
        /// </summary>
        public static Color Rgb(byte r, byte g, byte b, byte a = 255) => new Color32(r, g, b, a);
    }
}
