// Stand-in for Unity's engine: the colours the menus name and the frame time that the start sets.
namespace UnityEngine
{
    public record struct Color(float r, float g, float b)
    {
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color green => new Color(0, 1, 0);
        public static Color cyan => new Color(0, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public static class Time
    {
        public static float deltaTime { get; set; }
    }
}
