namespace Ixberex
{
    /// <summary>
    /// A short message floated over the game; it is logged.
    /// </summary>
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            Log.i("FloatMessage: " + msg);
        }
    }
}
