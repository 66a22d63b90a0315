/*
 * Creates the visible object for a fish. FishModel takes a pooled prefab instance, places it under
 * FishMgr's fish root at the start position, and scales it by the current map's fish size rate. It
 * then sets up the shadow sprite on its FishAnimBinder. FishRenderer is a separate helper that
 * shows a shadow sprite on a child named renderer and rotates it toward a direction.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class FishModel : EntityModel
    {
        FishAnimBinder m_AnimBinder;

        public FishModel(ResLoader loader) : base(loader)
        {
        }

        public FishAnimBinder modelRenderer { get { return m_AnimBinder; } }

        public void LoadModelObject(string prefab, TDFish data, Vector3 startPos)
        {
            if (m_Loader == null)
            {
                Log.e("Loader should not be null, check init logic.");
                return;
            }

            // Fallback scale when the current level has no map row; only x and y are scaled.
            float rate = 0.5f;
            TDMap map = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel);
            if (map != null)
                rate = map.fishSizeRate;

            m_ObjModel = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(prefab);
            // Leaves m_ObjModel null; the mover built next then has no object, its LoadMove logs
            // and returns, and Fish.Start collects the fish because SteerAgent is null.
            if (m_ObjModel == null)
                return;
            m_ObjModel.transform.SetParent(TMonoSingleton<FishMgr>.S.trsFishRoot);
            m_ObjModel.name = prefab;
            m_ObjModel.transform.localRotation = Quaternion.identity;
            m_ObjModel.transform.localPosition = startPos;
            m_ObjModel.transform.localScale = new Vector3(rate, rate, 1);
            m_AnimBinder = m_ObjModel.GetComponent<FishAnimBinder>();
            m_AnimBinder.LoadSprite(m_Loader, data.fishShadow);
            m_AnimBinder.SetShadowState(true);
            m_AnimBinder.SwitchQuality(true);
        }
    }

    public class FishRenderer
    {
        SpriteRenderer m_Renderer;
        FishModel m_Model;
        ResLoader m_Loader;

        public FishRenderer(FishModel model, ResLoader loader)
        {
            m_Model = model;
            m_Loader = loader;
        }

        public void LoadRenderer(GameObject modelObj, TDFish data)
        {
            m_Renderer = modelObj.transform.Find("renderer").GetComponent<SpriteRenderer>();
            // The renderer child must exist, or Find returns null and GetComponent throws.
            m_Renderer.sortingOrder = -10;
            m_Renderer.sprite = m_Loader.FindSprite("BundleSpritesData", data.fishShadow);
            // The sprite is turned -90 degrees on Z, and FaceToDir later points its up axis along
            // a direction while keeping the model's forward.
            m_Renderer.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
            m_Renderer.gameObject.SetActive(true);
        }

        public void FaceToDir(Vector3 dir)
        {
            m_Renderer.transform.rotation = Quaternion.LookRotation(m_Model.TrsModel.forward, dir);
        }

        public void SetShow(bool isShow)
        {
            m_Renderer.gameObject.SetActive(isShow);
        }
    }
}
