/*
 * Static quaternion helpers: a rotation limited to a chosen axis, conversions between rotation
 * spaces, and snapping a vector to its nearest signed world axis.
 */
using UnityEngine;

namespace RootMotion
{
    public static class QuaTools
    {
        /// <summary>
        /// Keeps only the angle of the shortest from-to rotation and reapplies it around axis. The
        /// angle is negated when that rotation's own axis points away from axis, so the direction
        /// of the turn is kept.
        /// </summary>
        public static Quaternion FromToAroundAxis(Vector3 fromDirection, Vector3 toDirection, Vector3 axis)
        {
            Quaternion fromTo = Quaternion.FromToRotation(fromDirection, toDirection);
            float angle = 0.0f;
            Vector3 rotationAxis = Vector3.zero;

            fromTo.ToAngleAxis(out angle, out rotationAxis);

            float dot = Vector3.Dot(rotationAxis, axis);
            if (dot < 0f) angle = -angle;

            return Quaternion.AngleAxis(angle, axis);
        }

        // Get the rotation relative to space
        public static Quaternion RotationToLocalSpace(Quaternion space, Quaternion rotation)
        {
            return Quaternion.Inverse(Quaternion.Inverse(space) * rotation);
        }

        public static Quaternion FromToRotation(Quaternion from, Quaternion to)
        {
            if (to == from) return Quaternion.identity;
            return to * Quaternion.Inverse(from);
        }

        /// <summary>
        /// Picks the world axis with the largest absolute dot product. Ties go to the earlier of
        /// right, up and forward because the comparisons are strict. For example, (0.2, -0.9, 0.1)
        /// yields -up.
        /// </summary>
        public static Vector3 GetAxis(Vector3 v)
        {
            Vector3 axis = Vector3.right;
            bool sign = false;
            float dot = Vector3.Dot(v, Vector3.right);
            float len = Mathf.Abs(dot);
            if (dot < 0f) sign = true;
            dot = Vector3.Dot(v, Vector3.up);
            float d = Mathf.Abs(dot);
            if (d > len)
            {
                len = d;
                axis = Vector3.up;
                sign = dot < 0f;
            }
            dot = Vector3.Dot(v, Vector3.forward);
            d = Mathf.Abs(dot);
            if (d > len)
            {
                axis = Vector3.forward;
                sign = dot < 0f;
            }

            if (sign) axis = -axis;

            return axis;
        }
    }
}
