/*
 * Moves a fish with Steer2D steering. LoadMove takes the SteeringAgent already on the fish object,
 * adds an Arrive behaviour aimed at the end point, and removes the owner on arrival. Further
 * behaviours can be layered on: flocking, and evading a target fish such as the boss.
 */
using UnityEngine;
using Steer2D;
using Ixberex;

namespace SydaTia.Game
{
    public enum InWaterMoveType
    {
        None,
        Line,
        Circle,
    }

    public class InWaterMove : BaseComponent
    {
        GameObject m_ObjFish;

        Arrive m_Seeker;
        SteeringAgent m_Agent;

        public InWaterMove(GameObject obj)
        {
            m_ObjFish = obj;
        }

        public SteeringAgent SteerAgent { get { return m_Agent; } }

        public void LoadMove(Vector3 endPos, InWaterMoveType movetype)
        {
            if (m_ObjFish == null)
            {
                Log.e("agent no object");
                return;
            }

            m_Agent = m_ObjFish.GetComponent<SteeringAgent>();
            m_Agent.Friction = 0;
            m_Seeker = m_ObjFish.AddMissingComponent<Arrive>();
            m_Seeker.SlowRadius = 0f;
            m_Seeker.StopRadius = 1f;
            m_Seeker.TargetPoint = endPos;
            m_Seeker.Init();
            // Arrival removes the owner through CallRemove, so the owner must be an EntityInWater.
            m_Seeker.ArriveCB = delegate ()
            {
                (m_Owner as EntityInWater).CallRemove();
            };
            EnableAutoRotate(true);
        }

        public void AddFlock(float radius = 1)
        {
            if (m_ObjFish != null)
            {
                Flock flock = m_ObjFish.AddMissingComponent<Flock>();
                flock.Weight = 1;
                flock.NeighbourRadius = radius;
                flock.AlignmentWeight = 0.5f;
            }
        }

        public void AddEvade(Fish tarFish)
        {
            if (m_ObjFish != null)
            {
                Evade evade = m_ObjFish.AddMissingComponent<Evade>();
                evade.Weight = 2;
                evade.TargetAgent = tarFish.modelMove.SteerAgent;
                // A later call replaces the target on the same component rather than adding
                // another.
                evade.FleeRadius = 2;
            }
        }

        public void RemoveEvade()
        {
            if (m_ObjFish != null)
            {
                Evade evade = m_ObjFish.GetComponent<Evade>();
                if(evade != null)
                    evade.TargetAgent = null;
            }
        }

        public void EnableAutoRotate(bool isMove)
        {
            // Needs LoadMove to have found an agent; Fish.OnCatched turns rotation off.
            m_Agent.RotateSprite = isMove;
        }
    }
}
