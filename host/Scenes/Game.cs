// The board scene "Game".
using System.Collections.Generic;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        static void Game()
        {
            var canvas = Root("Canvas");
            var server = Child(canvas, "UIServer");
            var pages = new List<UIServer.Page>();
            GameBoosters(canvas, server, pages);
            GameOverlay(canvas);
            server.AddComponent<UIServer>().pages = pages.ToArray();
            Done();
        }
    }
}
