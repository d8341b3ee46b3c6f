/*
 * A touch counts as a hit when ColliderUtil finds the world position on this dispatcher's own 2D
 * collider.
 */
using Velterel.Utils;
using Velterel.View.Components;
using UnityEngine;

namespace Velterel.View.Components
{
    public class AreaAnimalTouchDispatcher : TouchDispatcher
    {
        #region PRIVATE_METHODS

        protected override bool CheckCollision(Vector3 worldPosition)
        {
            return ColliderUtil.WasClickOnCollider(_collider2D, worldPosition);
        }

        #endregion
    }
}
