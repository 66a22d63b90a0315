using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// The saved reward boxes waiting in the sidebar.
    /// </summary>
    [Serializable]
    public class BoxData
    {
        public List<BoxDataRecorder> boxes = new List<BoxDataRecorder>();

        public List<BoxDataRecorder> GetBoxes()
        {
            return boxes;
        }

        public void AddBox(BoxDataRecorder box)
        {
            boxes.Add(box);
            GameData.Save();
        }

        public void RemoveBox(BoxDataRecorder box)
        {
            if (boxes.Remove(box))
            {
                GameData.Save();
            }
        }
    }

    /// <summary>
    /// One box: type is a BoxTypeEnum value; amount is the coins or gems inside as text, or for
    /// an equipment box its rank "0".."3"; leftTime is the epoch milliseconds (as text) at which
    /// an equipment box opens free, empty for the others.
    /// </summary>
    [Serializable]
    public class BoxDataRecorder
    {
        public int type;
        public string amount = "0";
        public string leftTime = string.Empty;

        public BoxDataRecorder()
        {
        }

        public BoxDataRecorder(BoxTypeEnum type, string amount, string leftTime)
        {
            this.type = (int)type;
            this.amount = amount;
            this.leftTime = leftTime;
        }
    }
}
