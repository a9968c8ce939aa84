// Stand-in for Unity's Standard Assets (UnityStandardAssets): the motion blur image effect, which is only on or off here,
// and the route tracker, which follows the children of its circuit, in order, as a closed loop.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour
    {
        public Transform circuit;
        public float lookAheadForTarget = 20;
        public float progressDistance;   // distance driven along the route, growing lap after lap

        public float length
        {
            get
            {
                float l = 0;
                for (int i = 0; i < circuit.children.Count; i++) l += Vector3.Distance(waypoint(i), waypoint(i + 1));
                return l;
            }
        }

        // The point on the route a little ahead of the car, to steer at.
        public Vector3 target => point(progressDistance + lookAheadForTarget);

        Vector3 waypoint(int i) => circuit.children[i % circuit.children.Count].position;

        Vector3 point(float d)
        {
            float l = length;
            d = ((d % l) + l) % l;
            for (int i = 0; ; i++)
            {
                float s = Vector3.Distance(waypoint(i), waypoint(i + 1));
                if (d <= s) return waypoint(i) + (waypoint(i + 1) - waypoint(i)) * (d / s);
                d -= s;
            }
        }

        // Moves the progress to the nearest point of the route within a short stretch of where it was.
        void FixedUpdate()
        {
            if (circuit == null) return;
            float best = progressDistance, min = float.MaxValue;
            for (float d = progressDistance - 20; d <= progressDistance + 20; d += 0.5f)
            {
                float m = (point(d) - transform.position).sqrMagnitude;
                if (m < min) { min = m; best = d; }
            }
            progressDistance = best;
        }
    }
}
