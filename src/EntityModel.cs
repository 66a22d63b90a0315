using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The scene object of an entity. Subclasses fill m_ObjModel.
    /// </summary>
    public class EntityModel : BaseComponent
    {
        protected ResLoader m_Loader;
        protected GameObject m_ObjModel;

        public EntityModel(ResLoader loader)
        {
            m_Loader = loader;
        }

        public GameObject ObjModel { get { return m_ObjModel; } }

        public Transform TrsModel { get { return m_ObjModel == null ? null : m_ObjModel.transform; } }
    }
}
