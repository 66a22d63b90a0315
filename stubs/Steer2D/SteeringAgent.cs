// Stand-in for Steer2D: SteeringAgent and the SteeringBehaviour base. Each frame the agent blends the
// steering of its behaviours into its velocity and moves its object on the x/y plane.
using System.Collections.Generic;
using UnityEngine;

namespace Steer2D
{
    public class SteeringAgent : MonoBehaviour
    {
        /// <summary>
        /// How fast a velocity change takes hold: a mass of 1 follows its steering within about a
        /// tenth of a second, a heavier agent proportionally slower.
        /// </summary>
        private const float Responsiveness = 10f;

        internal static readonly List<SteeringAgent> agents = new List<SteeringAgent>();

        public float MaxVelocity = 3f;
        public float Mass = 1f;
        /// <summary>
        /// The share of speed lost per 1/60 s (0 keeps the speed).
        /// </summary>
        public float Friction = 0.05f;
        /// <summary>
        /// Turns the object so that its x axis points along its velocity.
        /// </summary>
        public bool RotateSprite = true;

        static SteeringAgent()
        {
            EngineLoop.onReset += agents.Clear;
        }

        public Vector2 Velocity { get; private set; }

        private void OnEnable()
        {
            agents.Add(this);
        }

        private void OnDisable()
        {
            agents.Remove(this);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            Vector2 force = Vector2.zero;
            float totalWeight = 0f;
            foreach (SteeringBehaviour behaviour in GetComponents<SteeringBehaviour>())
            {
                if (behaviour.enabled)
                {
                    force += behaviour.GetVelocity() * behaviour.Weight;
                    totalWeight += behaviour.Weight;
                }
            }
            float take = Mathf.Min(1f, dt * Responsiveness / Mass);
            Velocity += force * (take / Mathf.Max(1f, totalWeight));
            Velocity *= Mathf.Pow(1f - Friction, dt * 60f);
            if (Velocity.magnitude > MaxVelocity)
            {
                Velocity = Velocity.normalized * MaxVelocity;
            }
            transform.position = transform.position + (Vector3)(Velocity * dt);
            if (RotateSprite && Velocity.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(Velocity.y, Velocity.x) * Mathf.Rad2Deg);
            }
        }
    }

    public abstract class SteeringBehaviour : MonoBehaviour
    {
        public float Weight = 1f;

        private SteeringAgent m_Agent;

        protected SteeringAgent agent
        {
            get
            {
                if (m_Agent == null)
                {
                    m_Agent = GetComponent<SteeringAgent>();
                }
                return m_Agent;
            }
        }

        /// <summary>
        /// The steering wanted this frame: the desired velocity minus the agent's current one.
        /// </summary>
        public abstract Vector2 GetVelocity();
    }
}
