using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The boss call: one of the map's bosses swims across deeper than the other fish (y in
    /// [-4.5, -2.5], out of the resting knife's reach).
    /// </summary>
    public class BossFishCreater
    {
        private const float BOSS_TOP_Y = -2.5f;
        private const float BOSS_BOTTOM_Y = -4.5f;

        /// <summary>
        /// A boss of the current map appears, unless one is already there.
        /// </summary>
        public void Alloe()
        {
            FishMgr mgr = TMonoSingleton<FishMgr>.S;
            if (mgr.IsBossing)
                return;
            List<int> bossIds = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel).bossIds;
            int id = bossIds[RandomHelper.Range(0, bossIds.Count)];
            Vector3 start;
            Vector3 end;
            mgr.RandomPath(false, BOSS_TOP_Y, BOSS_BOTTOM_Y, out start, out end);
            mgr.AddFish(new BossFish(mgr.loader, TDFishTable.GetData(id).fishPrefab, id, start, end));
        }
    }
}
