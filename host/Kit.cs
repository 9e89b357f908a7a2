// Scene-building helpers: the host plays the part of Unity's scene files. Objects are built
// inactive, wired, then switched on, so each script's Awake sees its references as in a scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Kit
    {
        static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>A root object, kept inactive until Done.</summary>
        public static GameObject Root(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }

        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        public static Text Text(GameObject parent, string name, string text = "")
        {
            var t = Child(parent, name).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(GameObject parent, string name, bool active = true)
        {
            var img = Child(parent, name, active).AddComponent<Image>();
            img.sprite = Resources.Load<Sprite>("Sprite/blank");
            return img;
        }

        /// <summary>A button whose click runs the listener, as its OnClick list would.</summary>
        public static Button Button(GameObject parent, string name, Action onClick = null, string label = null)
        {
            var go = Child(parent, name);
            go.AddComponent<Image>();
            var b = go.AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(() => onClick());
            if (label != null) Text(go, "Text", label);
            return b;
        }

        // A video button: the UnityAdsButton subclass and ShowRewardvideos on the button, so the result
        // reaches the button that asked.
        public static T Video<T>(GameObject parent, string name, int id, string label) where T : UnityAdsButton
        {
            var b = Button(parent, name, null, label);
            var videos = b.gameObject.AddComponent<ShowRewardvideos>();
            b.onClick.AddListener(() => videos.ShowVideos(id));
            return b.gameObject.AddComponent<T>();
        }

        /// <summary>A page panel under the UIServer object; UIServer hides it in its Awake.</summary>
        public static GameObject Panel(GameObject server, string name)
        {
            var go = Child(server, name);
            go.AddComponent<Animation>();
            go.AddComponent<CPanel>();
            return go;
        }

        public static UIServer.Page Page(string name, params string[] panels)
        {
            return new UIServer.Page { name = name, panels = panels.Length == 0 ? new[] { name } : panels };
        }

        /// <summary>Switches on the roots built since the last call, in build order.</summary>
        public static void Done()
        {
            var list = new List<GameObject>(roots);
            roots.Clear();
            foreach (var go in list)
                if (go) go.SetActive(true);
        }
    }
}
