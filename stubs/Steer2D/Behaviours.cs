// Stand-in for Steer2D: the Arrive, Flock and Evade steering behaviours.
using System;
using UnityEngine;

namespace Steer2D
{
    /// <summary>
    /// Heads for TargetPoint at full speed, slowing inside SlowRadius; within StopRadius it brakes and
    /// calls ArriveCB once (Init re-arms it).
    /// </summary>
    public class Arrive : SteeringBehaviour
    {
        public Vector2 TargetPoint = Vector2.zero;
        public float SlowRadius = 1f;
        public float StopRadius = 0.2f;

        private bool m_Arrived;

        public Action ArriveCB { get; set; }

        public void Init()
        {
            m_Arrived = false;
        }

        public override Vector2 GetVelocity()
        {
            Vector2 toTarget = TargetPoint - (Vector2)transform.position;
            float dist = toTarget.magnitude;
            if (dist <= StopRadius)
            {
                if (!m_Arrived)
                {
                    m_Arrived = true;
                    if (ArriveCB != null)
                    {
                        ArriveCB();
                    }
                }
                return -agent.Velocity;
            }
            float speed = agent.MaxVelocity;
            if (dist < SlowRadius)
            {
                speed *= (dist - StopRadius) / (SlowRadius - StopRadius);
            }
            return toTarget / dist * speed - agent.Velocity;
        }
    }

    /// <summary>
    /// Keeps with the other flocking agents within NeighbourRadius: matches their mean velocity
    /// (alignment), heads for their centre (cohesion) and keeps off the nearest (separation).
    /// </summary>
    public class Flock : SteeringBehaviour
    {
        private const float CohesionWeight = 0.5f;
        private const float SeparationWeight = 0.5f;

        public float NeighbourRadius = 1f;
        public float AlignmentWeight = 0.7f;

        public override Vector2 GetVelocity()
        {
            SteeringAgent self = agent;
            Vector2 pos = transform.position;
            Vector2 velocitySum = Vector2.zero;
            Vector2 positionSum = Vector2.zero;
            Vector2 away = Vector2.zero;
            int count = 0;
            foreach (SteeringAgent other in SteeringAgent.agents)
            {
                if (other == self)
                {
                    continue;
                }
                Flock flock = other.GetComponent<Flock>();
                if (flock == null || !flock.enabled)
                {
                    continue;
                }
                Vector2 otherPos = other.transform.position;
                Vector2 offset = pos - otherPos;
                float dist = offset.magnitude;
                if (dist > NeighbourRadius)
                {
                    continue;
                }
                count++;
                velocitySum += other.Velocity;
                positionSum += otherPos;
                if (dist > 1e-4f)
                {
                    away += offset / (dist * dist);
                }
            }
            if (count == 0)
            {
                return Vector2.zero;
            }
            Vector2 alignment = velocitySum / count;
            Vector2 cohesion = (positionSum / count - pos).normalized * self.MaxVelocity;
            Vector2 separation = away.normalized * self.MaxVelocity;
            float total = AlignmentWeight + CohesionWeight + SeparationWeight;
            Vector2 desired = (alignment * AlignmentWeight + cohesion * CohesionWeight + separation * SeparationWeight) / total;
            return desired - self.Velocity;
        }
    }

    /// <summary>
    /// Flees where TargetAgent is heading while it is within FleeRadius.
    /// </summary>
    public class Evade : SteeringBehaviour
    {
        public float FleeRadius = 1f;

        public SteeringAgent TargetAgent { get; set; }

        public override Vector2 GetVelocity()
        {
            SteeringAgent target = TargetAgent;
            if (target == null)
            {
                return Vector2.zero;
            }
            SteeringAgent self = agent;
            Vector2 pos = transform.position;
            Vector2 targetPos = target.transform.position;
            float dist = Vector2.Distance(pos, targetPos);
            if (dist > FleeRadius)
            {
                return Vector2.zero;
            }
            float lookAhead = dist / (self.MaxVelocity + target.Velocity.magnitude);
            Vector2 away = pos - (targetPos + target.Velocity * lookAhead);
            return away.normalized * self.MaxVelocity - self.Velocity;
        }
    }
}
