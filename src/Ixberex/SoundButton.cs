/*
 * Holds a static, reassignable default click sound name.
 */
namespace Ixberex
{
    public static class SoundButton
    {
        public static string defaultClickSound = "Effect_Click";
    }
}
