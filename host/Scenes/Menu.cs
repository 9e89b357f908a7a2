// The level map scene "Menu".
using System.Collections.Generic;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        static void Menu()
        {
            var canvas = Root("Canvas");
            var server = Child(canvas, "UIServer");
            var pages = new List<UIServer.Page>();
            MenuShop(canvas, server, pages);
            MenuSocial(canvas, server, pages);
            server.AddComponent<UIServer>().pages = pages.ToArray();
            Done();
        }
    }
}
