/*
 * Picks the builder for a scene name and runs it; an unknown name writes a line to standard error
 * and builds nothing.
 */
namespace Example
{
    /// <summary>Builds the game's scenes from the real classes, as the editor's scene files would.</summary>
    public static partial class Scenes
    {
        public static void Build(string name)
        {
            // Matching is exact and case-sensitive, so "mainmenu" or "Camping" reaches the
            // default, as does a null name.
            switch (name)
            {
                case "MainMenu":
                    MainMenu();
                    break;
                case "camping":
                    Camping();
                    break;
                case "stage":
                    Stage();
                    break;
                case "boss":
                    Boss();
                    break;
                default:
                    System.Console.Error.WriteLine("no scene " + name);
                    break;
            }
        }
    }
}
