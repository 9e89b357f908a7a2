// The level editor's scene (MapEditor, its slot grid built from ContainItemMap's prefabs, UIGlobal
// and the canvas it hides) and the Game scene's developer overlays (UsingBooster, CC_FPS).
using System;
using System.Linq;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>UsingBooster takes over the board's input mode every frame, so as in a release build it
        /// stays off unless the start option --dev switches it on.</summary>
        public static bool DeveloperOverlay;

        /// <summary>
        /// Registers the Editor builder below under the editor scene's name, the scene that
        /// --editor loads first.
        /// </summary>
        static partial void RegisterEditor() => Engine.RegisterScene(EditorScene, Editor);

        /// <summary>
        /// Loads Editor/&lt;name&gt;0 through Editor/&lt;name&gt;&lt;count-1&gt;, so
        /// Sprites("slot", 3) gives slot0, slot1 and slot2 in that order.
        /// </summary>
        static Sprite[] Sprites(string name, int count) =>
            Enumerable.Range(0, count).Select(i => Resources.Load<Sprite>("Editor/" + name + i)).ToArray();

        /// <summary>
        /// A slot prefab shows sprite slot0 and gets a 0.8 by 0.8 collider and an Item. Every other
        /// prefab shows the sprite of its own name and has no collider.
        /// </summary>
        static GameObject Prefab(string name, bool slot = false)
        {
            var go = new GameObject(name);
            go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Editor/" + (slot ? "slot0" : name));
            if (slot)
            {
                go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
                go.AddComponent<Item>();
            }
            return Engine.MakePrefab(go);
        }

        /// <summary>
        /// Every root stays inactive while its fields are set, and Done switches them on in build
        /// order, so each script wakes with its references already in place.
        /// </summary>
        static void Editor()
        {
            var camera = Root("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            Root("Canvas");

            var map = Root("ContainItemMap").AddComponent<ContainItemMap>();
            // The items array follows this name list, with the slot prefab at index 0.
            map.items = new[] { "Slot", "Bat", "Block", "Web", "Ice", "Fixed", "Bottle" }.Select(n => Prefab(n, n == "Slot")).ToArray();
            map.chipSimplePref = Prefab("SimpleChip");
            map.bookBombPref = Prefab("BookBomb");
            map.crystalBombPref = Prefab("CrystalBomb");
            map.fireBombPref = Prefab("FireBomb");
            map.enemyPref = Prefab("Enemy");

            var go = Root("MapEditor");
            var editor = go.AddComponent<MapEditor>();
            var items = Child(go, "Items");
            items.transform.localPosition = new Vector3(-3.2f, 3.2f, 0);
            editor.parentItems = items.transform;
            editor.sprites = Sprites("slot", 3);
            editor.chipSprites = Sprites("chip", 6);
            editor.fireSprites = Sprites("fire", 6);
            editor.crystalSprites = Sprites("crystal", 6);
            editor.blockSprites = Sprites("block", 3);
            editor.webSprites = Sprites("web", 3);
            editor.iceSprites = Sprites("ice", 3);
            editor.enemySprites = Sprites("enemy", 3);
            Root("UIGlobal").AddComponent<UIGlobal>().MapEditor = go;
            // The Board set after this checks the active scene by name, so it gives nothing once
            // another scene is active. A slot line ending in ': slot0' is a plain slot with no
            // pieces and is left out.
            Done();

            // show: each slot that is not plain, with its pieces and their sprites.
            Commands.Board = () => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != EditorScene ? "" :
                string.Join("\n", editor.parentItems.Cast<Transform>().Select(s =>
                    (s.name + ": " + s.GetComponent<SpriteRenderer>().sprite.name + " " + string.Join(" ",
                        s.Cast<Transform>().Select(p => p.name + "(" + p.GetComponent<SpriteRenderer>().sprite.name + ")"))).Trim())
                    .Where(line => !line.EndsWith(": slot0")));
        }

        /// <summary>
        /// CC_FPS is a Kit root and wakes on the next Done. UsingBooster is made outside Kit's root
        /// list, so Done never switches it on; its active state comes from DeveloperOverlay and is
        /// set before any component is added.
        /// </summary>
        static partial void GameOverlay(GameObject canvas)
        {
            Root("CC_FPS").AddComponent<CC_FPS>();
            var overlay = new GameObject("UsingBooster");
            overlay.SetActive(DeveloperOverlay);
            overlay.AddComponent<UsingBooster>().Canvas = canvas;
        }
    }
}
