using System.Collections.Generic;
using UnityEngine;
using Steer2D;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Spawns the current map's fish and ticks them; hauls caught fish up to the boat and records
    /// the catch; golden time, the most valuable fish and the boxes' contents.
    /// Fish swim from one side (x = -5 or 5, just outside the visible x in [-4, 4]) to the other,
    /// at y in [-6, -0.5] (the water line is y = 0, the boat and the knife rest at (0, 1)).
    /// </summary>
    public class FishMgr : TMonoSingleton<FishMgr>
    {
        private static readonly Vector3 BOAT_POS = new Vector3(0, 1, 0);
        private const float SIDE_X = 5f;
        private const float TOP_Y = -0.5f;
        private const float BOTTOM_Y = -6f;

        private const int START_FISH_NUM = 5;
        private const int MAX_FISH_NUM = 8;
        private const float SPAWN_INTERVAL = 1.5f;
        private const int GROUP_CHANCE = 25;
        private const int GROUP_SIZE = 3;
        private const float GOLDEN_TIME = 30f;
        private const float GOLDEN_INTERVAL = 1f;
        private const int COIN_BOX_CATCHES = 10;
        private const int GEM_BOX_GEMS = 5;

        private class HaulInfo
        {
            public Fish fish;
            public Vector3 from;
            public float time;
            public float dur;
        }

        private Transform m_TrsFishRoot;
        private ResLoader m_Loader;
        private BossFishCreater m_BossFishCreater;
        private List<Fish> m_Fishs = new List<Fish>();
        private List<HaulInfo> m_Hauls = new List<HaulInfo>();
        private float m_SpawnTimer;
        private float m_GoldenLeft;
        private float m_GoldenTimer;

        public Transform trsFishRoot { get { return m_TrsFishRoot; } }

        public List<Fish> Fishs { get { return m_Fishs; } }

        public bool IsBossing { get; set; }

        public BossFishCreater BossFishCreater { get { return m_BossFishCreater; } }

        internal ResLoader loader { get { return m_Loader; } }

        public override void OnSingletonInit()
        {
            m_Loader = ResLoader.Allocate("FishMgr");
            m_TrsFishRoot = new GameObject("FishRoot").transform;
            m_TrsFishRoot.SetParent(transform);
            m_TrsFishRoot.localPosition = Vector3.zero;
            GameObject knife = new GameObject("Knife");
            knife.transform.SetParent(transform);
            knife.transform.localPosition = BOAT_POS;
            knife.AddComponent<Knife>();
            m_BossFishCreater = new BossFishCreater();
        }

        /// <summary>
        /// Removes every fish and spawns the current map's.
        /// </summary>
        public void ResetMapFish()
        {
            foreach (Fish fish in m_Fishs.ToArray())
            {
                fish.CallRemove();
            }
            m_SpawnTimer = 0;
            for (int i = 0; i < START_FISH_NUM; i++)
            {
                SpawnMapFish(true);
            }
        }

        /// <summary>
        /// Each frame: golden time, spawning up to MAX_FISH_NUM fish, hauling, and every entity's
        /// Tick.
        /// </summary>
        private void Update()
        {
            float deltaTime = Time.deltaTime;
            TickGoldenTime(deltaTime);
            m_SpawnTimer += deltaTime;
            if (m_SpawnTimer >= SPAWN_INTERVAL)
            {
                m_SpawnTimer = 0;
                if (m_Fishs.FindAll(p => p.isUnderWater).Count < MAX_FISH_NUM)
                    SpawnMapFish(false);
            }
            TickHauls(deltaTime);
            foreach (Fish fish in m_Fishs.ToArray())
            {
                fish.Tick(deltaTime);
            }
        }

        /// <summary>
        /// A caught fish leaves the water and is hauled up to the boat over dur, then removed. The
        /// catch is recorded: fish exp (OnGainExp), and the first catch of a species gives an unclaimed star
        /// and OnCatchNewFish.
        /// </summary>
        public void GetFish(Fish fish, bool needface, float dur)
        {
            if (DataClassHandler<GameData>.data.fishData.AddCatch(TDFishTable.GetData(fish.GetID())))
                TSingleton<EventSystem>.S.Send(EventID.OnCatchNewFish, fish.GetID());
            TSingleton<EventSystem>.S.Send(EventID.OnGainExp);
            fish.modelMove.SteerAgent.enabled = false;
            Transform trs = fish.modelCtrl.TrsModel;
            if (needface)
                fish.FishAnim.FaceToDir(BOAT_POS - trs.localPosition);
            HaulInfo haul = new HaulInfo();
            haul.fish = fish;
            haul.from = trs.localPosition;
            haul.dur = dur;
            m_Hauls.Add(haul);
        }

        /// <summary>
        /// Golden time: OnGoldTimeStart, then a golden fish every GOLDEN_INTERVAL until the time is
        /// over (OnGoldTimeOver). Entering it again restarts the time.
        /// </summary>
        public void EnterGoldenTime(float duration = GOLDEN_TIME)
        {
            bool wasGolden = m_GoldenLeft > 0;
            m_GoldenLeft = duration;
            m_GoldenTimer = GOLDEN_INTERVAL;
            if (!wasGolden)
                TSingleton<EventSystem>.S.Send(EventID.OnGoldTimeStart);
        }

        /// <summary>
        /// The fish of highest FishVal among the ordinary fish of the maps reached (ids up to
        /// nowLevel).
        /// </summary>
        public int GetMostValuableFishId()
        {
            int nowLevel = DataClassHandler<GameData>.data.nowLevel;
            int bestId = 0;
            BigInteger bestVal = null;
            foreach (TDMap map in TDMapTable.dataList)
            {
                if (map.id > nowLevel)
                    continue;
                for (int i = 0; i < map.fishIds.Count; i++)
                {
                    TDFish fish = TDFishTable.GetData(map.fishIds[i]);
                    if (bestVal == null || fish.FishVal > bestVal)
                    {
                        bestVal = fish.FishVal;
                        bestId = fish.id;
                    }
                }
            }
            return bestId;
        }

        /// <summary>
        /// A box record saved and sent with OnBoxAdd: coins worth COIN_BOX_CATCHES catches of the
        /// most valuable fish, GEM_BOX_GEMS gems, or an equipment box of rank "0" to "3" that opens
        /// after its TDEquipBox unlockTime.
        /// </summary>
        public void CreateBox(BoxTypeEnum type)
        {
            string amount;
            string leftTime = "0";
            switch (type)
            {
                case BoxTypeEnum.Coin:
                    amount = (TDFishTable.GetData(GetMostValuableFishId()).FishVal * COIN_BOX_CATCHES).ToString();
                    break;
                case BoxTypeEnum.Gem:
                    amount = GEM_BOX_GEMS.ToString();
                    break;
                default:
                    int roll = RandomHelper.Range(0, 100);
                    int rank = roll < 50 ? 0 : (roll < 80 ? 1 : (roll < 95 ? 2 : 3));
                    amount = rank.ToString();
                    long unlockMs = (long)TDEquipBoxTable.GetData(rank + 1).unlockTime * 1000;
                    leftTime = (GameExtensions.CurrentTimeMillis() + unlockMs).ToString();
                    break;
            }
            BoxDataRecorder record = new BoxDataRecorder(type, amount, leftTime);
            DataClassHandler<GameData>.data.boxData.AddBox(record);
            DataClassHandler<GameData>.Save();
            TSingleton<EventSystem>.S.Send(EventID.OnBoxAdd, record);
        }

        /// <summary>
        /// Adds a new entity and starts it. A pooled model may carry the Flock and Evade of its
        /// earlier fish: it flocks only when in a group, and evades nothing until a boss says so.
        /// </summary>
        internal void AddFish(Fish fish, bool isGroup = false)
        {
            fish.modelMove.SteerAgent.enabled = true;
            if (isGroup)
                fish.modelMove.AddFlock();
            Flock flock = fish.modelMove.SteerAgent.GetComponent<Flock>();
            if (flock != null)
                flock.enabled = isGroup;
            fish.modelMove.RemoveEvade();
            m_Fishs.Add(fish);
            fish.CallStart();
        }

        internal void OnEntityRemoved(EntityInWater entity)
        {
            m_Fishs.Remove(entity as Fish);
            m_Hauls.RemoveAll(p => p.fish == entity);
        }

        /// <summary>
        /// One of the map's fish, or a group of GROUP_SIZE that flock. At start they are placed
        /// anywhere across the screen, later they come in from a side.
        /// </summary>
        private void SpawnMapFish(bool anywhere)
        {
            List<int> fishIds = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel).fishIds;
            int id = fishIds[RandomHelper.Range(0, fishIds.Count)];
            TDFish data = TDFishTable.GetData(id);
            Vector3 start;
            Vector3 end;
            RandomPath(anywhere, TOP_Y, BOTTOM_Y, out start, out end);
            if (!anywhere && RandomHelper.Range(0, 100) < GROUP_CHANCE)
            {
                for (int i = 0; i < GROUP_SIZE; i++)
                {
                    Vector3 offset = new Vector3(0, (i - GROUP_SIZE / 2) * 0.4f, 0);
                    AddFish(new Fish(m_Loader, data.fishPrefab, id, ClampY(start + offset), ClampY(end + offset), true), true);
                }
            }
            else
            {
                AddFish(new Fish(m_Loader, data.fishPrefab, id, start, end));
            }
        }

        private void SpawnGoldenFish()
        {
            int id = TDConstTable.QueryInt<ConstType>(ConstType.GOLDEN_FISH_ID, 0);
            Vector3 start;
            Vector3 end;
            RandomPath(false, TOP_Y, BOTTOM_Y, out start, out end);
            AddFish(new Fish(m_Loader, TDFishTable.GetData(id).fishPrefab, id, start, end));
        }

        /// <summary>
        /// A path from one side to the other at a depth between top and bottom; with anywhere the
        /// start x is anywhere in [-4, 4].
        /// </summary>
        internal void RandomPath(bool anywhere, float top, float bottom, out Vector3 start, out Vector3 end)
        {
            float dir = RandomHelper.Range(0, 2) == 0 ? 1 : -1;
            float y = RandomHelper.Range(bottom, top);
            float startX = anywhere ? RandomHelper.Range(-SIDE_X + 1, SIDE_X - 1) : -dir * SIDE_X;
            start = new Vector3(startX, y, 0);
            end = new Vector3(dir * SIDE_X, Mathf.Clamp(y + RandomHelper.Range(-1f, 1f), bottom, top), 0);
        }

        private Vector3 ClampY(Vector3 pos)
        {
            return new Vector3(pos.x, Mathf.Clamp(pos.y, BOTTOM_Y, TOP_Y), pos.z);
        }

        private void TickGoldenTime(float deltaTime)
        {
            if (m_GoldenLeft <= 0)
                return;
            m_GoldenLeft -= deltaTime;
            m_GoldenTimer += deltaTime;
            if (m_GoldenLeft > 0 && m_GoldenTimer >= GOLDEN_INTERVAL)
            {
                m_GoldenTimer = 0;
                SpawnGoldenFish();
            }
            if (m_GoldenLeft <= 0)
            {
                m_GoldenLeft = 0;
                TSingleton<EventSystem>.S.Send(EventID.OnGoldTimeOver);
            }
        }

        private void TickHauls(float deltaTime)
        {
            HaulInfo[] hauls = m_Hauls.ToArray();
            for (int i = 0; i < hauls.Length; i++)
            {
                HaulInfo haul = hauls[i];
                haul.time += deltaTime;
                float t = Mathf.Clamp01(haul.time / haul.dur);
                haul.fish.modelCtrl.TrsModel.localPosition = Vector3.Lerp(haul.from, BOAT_POS, t);
                if (t >= 1)
                {
                    m_Hauls.Remove(haul);
                    haul.fish.CallRemove();
                }
            }
        }
    }
}
