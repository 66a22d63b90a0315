namespace SydaTia.Game
{
    /// <summary>
    /// A part of an entity in the water (model, movement, animation): started with it and ended
    /// with it.
    /// </summary>
    public class BaseComponent
    {
        protected EntityInWater m_Owner;

        internal void BindOwner(EntityInWater owner)
        {
            m_Owner = owner;
        }

        public virtual void Start()
        {
        }

        public virtual void OnDestory()
        {
        }
    }
}
