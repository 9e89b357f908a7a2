// The level map scene "Menu" (its issue fills it in).
namespace Host
{
    public static partial class Scenes
    {
        static void Menu()
        {
            Kit.Done();
        }
    }
}
