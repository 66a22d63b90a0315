using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// One card of the shop or the wheel. BonusPanel calls IsNewDay before OnInit, then OnOpen and
    /// OnClose with the panel, and BeforeDestroy when the panel goes.
    /// </summary>
    public class BaseBonusItem : MonoBehaviour
    {
        public virtual void IsNewDay(bool isnewDay)
        {
        }

        public virtual void OnInit()
        {
        }

        public virtual void OnOpen()
        {
        }

        public virtual void OnClose()
        {
        }

        public virtual void BeforeDestroy()
        {
        }
    }
}
