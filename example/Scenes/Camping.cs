namespace Example
{
    public static partial class Scenes
    {
        private static void Camping()
        {
            Managers();
        }
    }
}
