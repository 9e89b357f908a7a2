// The start: plays Unity's part. It registers the scene builders, loads "LoadingScene" as the game's
// first scene (or the level editor's scene with --editor), then runs typed commands from stdin or
// from a file given as an argument.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string script = null, first = "LoadingScene";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--editor": first = Scenes.EditorScene; break;
                    case "--dev": Scenes.DeveloperOverlay = true; break;
                    case "--video": VideoAds.Result = args[++i]; break;
                    case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
                    case "--save": Application.persistentDataPath = args[++i]; break;
                    case "--login": Facebook.Unity.FB.LoginAnswer = args[++i]; break;
                    case "--fb-user": Facebook.Unity.FB.LoginUserId = args[++i]; break;
                    case "--fb-name": Facebook.Unity.FB.LoginUserName = args[++i]; break;
                    case "--friends": Facebook.Unity.FB.FriendsFile = args[++i]; break;
                    case "--feed": Scenes.Feed = args[++i]; break;
                    default: script = args[i]; break;
                }
            }
            Start(first);
            var input = script == null ? Console.In : new StreamReader(script);
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (script != null) Console.WriteLine("> " + line);
                var output = Commands.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            return 0;
        }

        /// <summary>Registers the builders and loads the first scene; the tests start the same way.</summary>
        public static void Start(string first = "LoadingScene")
        {
            Scenes.Register();
            Engine.LoadFirstScene(first);
            Engine.Frame();
        }
    }
}
