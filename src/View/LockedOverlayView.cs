/*
 * Empty view for the locked overlay that leaves every BaseView hook as a no-op.
 */
using UnityEngine;

namespace Velterel.View
{
    public class LockedOverlayView : BaseView
    {
        public LockedOverlayView() : base() { }
    }
}
