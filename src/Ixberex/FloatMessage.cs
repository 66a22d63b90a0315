namespace Ixberex
{
    /// <summary>
    /// A short message floated over the game; it is logged and the last one is kept.
    /// </summary>
    public class FloatMessage : TSingleton<FloatMessage>
    {
        private string m_LastMsg;

        public string lastMsg
        {
            get { return m_LastMsg; }
        }

        public void ShowMsg(string msg)
        {
            m_LastMsg = msg;
            Log.i("FloatMessage: " + msg);
        }
    }
}
