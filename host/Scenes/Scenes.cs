// The scene builders: one per scene name the game loads, registered with the engine stand-in.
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
        }
    }
}
