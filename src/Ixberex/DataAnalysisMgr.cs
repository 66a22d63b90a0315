using System;

namespace Ixberex
{
    /// <summary>
    /// Analytics events; with no analytics service they are logged.
    /// </summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventId, string label)
        {
            Log.i(string.Format("DataAnalysis: {0} {1}", eventId, label));
        }

        /// <summary>
        /// The event with today's date appended to its label.
        /// </summary>
        public void CustomEventWithDate(string eventId, string label)
        {
            CustomEvent(eventId, string.Format("{0}_{1:yyyyMMdd}", label, DateTime.Now));
        }
    }
}
