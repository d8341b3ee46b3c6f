/*
 * A touch counts as a hit on this object only when no animal item sits under the same world point
 * ahead of it.
 */
using Velterel.Utils;
using Velterel.View.Components;
using UnityEngine;

namespace Velterel.View.Components
{
    public class EasterEggTouchDispatcher : TouchDispatcher
    {
        #region PRIVATE_METHODS

        protected override bool CheckCollision(Vector3 worldPosition)
        {
            return CheckClickOnEasterEgg(_collider2D, worldPosition);
        }

        private bool CheckClickOnEasterEgg(Collider2D collider2D, Vector3 worldPoint)
        {
            // The order of the returned array decides the result. An animal item reached first
            // rejects the touch. This object or a child reached first accepts it. An empty result
            // is a miss.
            Collider2D[] colliders = Physics2D.OverlapPointAll(worldPoint);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.GetComponent<BaseAnimalItem>() != null)
                    return false;

                if (colliders[i].gameObject == collider2D.gameObject ||
                    colliders[i].gameObject.transform.IsChildOf(collider2D.gameObject.transform))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
