using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Something that swims: a model, a movement and other components, started and ticked by
    /// FishMgr. The knife hits it when its tip comes within m_Width of the model.
    /// </summary>
    public class EntityInWater
    {
        protected EntityModel m_Model;
        protected InWaterMove m_Move;
        protected Knife m_Knife;
        protected float m_Width;

        private List<BaseComponent> m_Components = new List<BaseComponent>();
        private bool m_IsRemoved;

        public EntityInWater(ResLoader loader)
        {
            isUnderWater = true;
        }

        /// <summary>
        /// False once the entity is caught and leaves the water.
        /// </summary>
        public bool isUnderWater { get; protected set; }

        public InWaterMove modelMove { get { return m_Move; } }

        public T AddComponent<T>(T component) where T : BaseComponent
        {
            component.BindOwner(this);
            m_Components.Add(component);
            return component;
        }

        internal void CallStart()
        {
            Start();
        }

        protected virtual void Start()
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Start();
            }
        }

        public virtual void Tick(float dt)
        {
        }

        /// <summary>
        /// One knife frame, the tip having moved from 'from' to 'to': when hitting is allowed and
        /// the swept tip passes within m_Width of the model, OnKnifeHit; then, once hit,
        /// AfterKnifeHit every frame while under water. Returns true when this call caught it.
        /// </summary>
        internal bool CheckKnife(Knife knife, Vector2 from, Vector2 to, bool canHit)
        {
            if (!isUnderWater || m_Model == null || m_Model.TrsModel == null)
                return false;

            if (canHit && DistanceToSegment(m_Model.TrsModel.position, from, to) < m_Width)
            {
                m_Knife = knife;
                OnKnifeHit();
                if (!isUnderWater)
                    return true;
            }
            if (m_Knife != null)
                AfterKnifeHit();
            return false;
        }

        protected virtual void OnKnifeHit()
        {
            OnCatched();
        }

        protected virtual void AfterKnifeHit()
        {
        }

        public virtual void OnCatched(bool needface = true, float dur = 0.8f)
        {
            isUnderWater = false;
        }

        protected virtual void OnDesotrySelf()
        {
        }

        protected virtual void DisposeGC()
        {
            m_Components.Clear();
            m_Move = null;
            m_Knife = null;
        }

        /// <summary>
        /// Ends the entity once: OnDesotrySelf, the components' OnDestory, DisposeGC, and out of
        /// FishMgr.
        /// </summary>
        public void CallRemove()
        {
            if (m_IsRemoved)
                return;
            m_IsRemoved = true;
            OnDesotrySelf();
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].OnDestory();
            }
            DisposeGC();
            TMonoSingleton<FishMgr>.S.OnEntityRemoved(this);
        }

        private static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float sqrLen = ab.sqrMagnitude;
            if (sqrLen < 1e-8f)
                return Vector2.Distance(p, a);
            float t = Mathf.Clamp01(Vector2.Dot(p - a, ab) / sqrLen);
            return Vector2.Distance(p, a + ab * t);
        }
    }
}
