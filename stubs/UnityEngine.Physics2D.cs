// Plain stand-in for the engine's 2D physics (a body launched by a force falls back to the height it
// started from; point tests against box colliders), so that the game's scripts build and run without the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        Vector2 currentVelocity;
        float launchHeight;
        internal bool inFlight;

        public float mass { get; set; } = 1;
        public float gravityScale { get; } = 1;
        public Vector2 velocity { get { return currentVelocity; } }

        // A force acts for one physics step of 0.02 s.
        public void AddForce(Vector2 force)
        {
            Launch();
            currentVelocity += force / mass * 0.02f;
        }

        void Launch()
        {
            if (!inFlight)
            {
                inFlight = true;
                launchHeight = transform.position.y;
            }
        }

        internal void Stop()
        {
            inFlight = false;
            currentVelocity = Vector2.zero;
        }

        // Moves the body for dt seconds; back down at its launch height it stops and its scripts get
        // OnCollisionEnter2D.
        internal void Step(float dt)
        {
            currentVelocity += Physics2D.gravity * gravityScale * dt;
            Vector3 p = transform.position + (Vector3)(currentVelocity * dt);
            if (currentVelocity.y > 0 || p.y > launchHeight)
            {
                transform.position = p;
                return;
            }
            p.y = launchHeight;
            transform.position = p;
            Collision2D collision = new Collision2D(this, currentVelocity);
            Stop();
            foreach (Component c in gameObject.components.ToArray())
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
                {
                    ((MonoBehaviour)c).Send("OnCollisionEnter2D", collision);
                }
            }
        }
    }

    // The landing of a body: the ground it meets is no object.
    public class Collision2D
    {
        internal Collision2D(Rigidbody2D body, Vector2 velocity)
        {
            otherRigidbody = body;
            relativeVelocity = -velocity;
        }

        public Rigidbody2D otherRigidbody { get; private set; }
        public Vector2 relativeVelocity { get; private set; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; }

        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        // The box is centred on the object's position plus offset; rotation and scale are ignored.
        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 centre = (Vector2)transform.position + offset;
            return Mathf.Abs(point.x - centre.x) <= size.x / 2 && Mathf.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; } = new Vector2(0, -9.81f);

        // Only the origin is tested (what a zero-length cast finds): every enabled collider of an active
        // scene object that contains it, in creation order. The direction is not followed.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in OverlapPointAll(origin))
            {
                RaycastHit2D hit = new RaycastHit2D();
                hit.collider = c;
                hit.point = origin;
                hits.Add(hit);
            }
            return hits.ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Collider2D collider = c as Collider2D;
                    if (collider != null && collider.enabled && collider.OverlapPoint(point))
                    {
                        found.Add(collider);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
