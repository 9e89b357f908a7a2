// The scene builders: one per scene name the game loads, registered with the engine stand-in.
// A scene's parts that belong to other features are added through the partial hooks below, each
// in its own file.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The level editor's scene: no scene load names it, so the host gives it this name.</summary>
        public const string EditorScene = "MapEditor";

        public static void Register()
        {
            Engine.RegisterScene("LoadingScene", Loading);
            Engine.RegisterScene("Main", Title);
            Engine.RegisterScene("Menu", Menu);
            Engine.RegisterScene("Game", Game);
            RegisterEditor();
        }

        // Facebook, leaderboard and cross-promotion objects and pages (Scenes/Social.cs).
        static partial void TitleSocial(GameObject canvas, GameObject server, List<UIServer.Page> pages);
        static partial void MenuSocial(GameObject canvas, GameObject server, List<UIServer.Page> pages);
        // Daily gift, lucky wheel, free coins, the shop, remove ads and video buttons (Scenes/MenuShop.cs).
        static partial void MenuShop(GameObject canvas, GameObject server, List<UIServer.Page> pages);
        // Boosters, the pre-level Book/Combo/Bat, tutorials and rewards on the board (Scenes/GameBoosters.cs).
        static partial void GameBoosters(GameObject canvas, GameObject server, List<UIServer.Page> pages);
        // The developer board overlay and the frame-time overlay (Scenes/Editor.cs).
        static partial void GameOverlay(GameObject canvas);
        // The level editor's scene (Scenes/Editor.cs).
        static partial void RegisterEditor();
    }
}
