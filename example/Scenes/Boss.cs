namespace Example
{
    public static partial class Scenes
    {
        private static void Boss()
        {
            Managers();
        }
    }
}
