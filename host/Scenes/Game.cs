// The board scene "Game" (its issue fills it in).
namespace Host
{
    public static partial class Scenes
    {
        static void Game()
        {
            Kit.Done();
        }
    }
}
