using System;
using UnityEngine;

namespace Velterel.Utils
{
    public static class ColliderUtil
    {
        /// <summary>
        /// True when the camera ray through the screen point hits this collider first (nothing in front blocks it).
        /// </summary>
        public static bool RaycastScreenPointWithBlocking(Collider collider, float x, float y)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0f));
            return Physics.Raycast(ray, out hit) && hit.collider == collider;
        }

        /// <summary>
        /// True when the world point is on this collider (or its children) and no other collider over it lies in front.
        /// </summary>
        public static bool OverlapPointWithBlocking(Collider2D collider, Vector3 worldPoint)
        {
            bool isOnCollider = false;
            float nearestOtherZ = float.MaxValue;

            foreach (Collider2D overlapped in Physics2D.OverlapPointAll(worldPoint))
            {
                if (overlapped == collider || overlapped.transform.IsChildOf(collider.transform))
                {
                    isOnCollider = true;
                }
                else
                {
                    nearestOtherZ = Mathf.Min(nearestOtherZ, overlapped.transform.position.z);
                }
            }

            return isOnCollider && collider.transform.position.z <= nearestOtherZ;
        }

        public static bool WasClickOnCollider(Collider2D collider, Vector3 worldPoint)
        {
            return Array.IndexOf(Physics2D.OverlapPointAll(worldPoint), collider) >= 0;
        }
    }
}
