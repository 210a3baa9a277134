// Stand-in for the game's Il2CppSLZ.Marrow assembly: the player's rig, its health and its avatar.
namespace Il2CppSLZ.Marrow
{
    public class RigManager
    {
        public Health health = new Health();
        public Avatar avatar = new Avatar();
    }

    public class Health
    {
        public float max_Health = 100f;
        public float curr_Health = 100f;
    }

    public class Avatar
    {
        public float _vitality = 1f;
    }
}
