// Stand-in for Unity's Standard Assets (UnityStandardAssets): the motion blur image effect, which is only on or off here,
// and the route tracker, which follows the children of its circuit, in order, as a closed loop.
using System.Linq;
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

        Vector3[] points;
        float[] ends;   // the route's length at the end of each waypoint's stretch

        public float length
        {
            get
            {
                if (points != null) return ends[points.Length - 1];
                points = circuit.children.Select(c => c.position).ToArray();
                ends = new float[points.Length];
                for (int i = 0; i < points.Length; i++) ends[i] = (i > 0 ? ends[i - 1] : 0) + Vector3.Distance(points[i], points[(i + 1) % points.Length]);
                return ends[points.Length - 1];
            }
        }

        // The point on the route a little ahead of the car, to steer at.
        public Vector3 target => point(progressDistance + lookAheadForTarget);

        Vector3 point(float d)
        {
            float l = length;
            d = ((d % l) + l) % l;
            int i = 0;
            while (d > ends[i]) i++;
            Vector3 a = points[i], b = points[(i + 1) % points.Length];
            return b + (a - b) * ((ends[i] - d) / Vector3.Distance(a, b));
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
