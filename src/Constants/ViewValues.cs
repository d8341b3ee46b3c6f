/*
 * Screen-space dimensions in world units for the orthographic camera. Height is fixed, while width
 * is recomputed from the current screen aspect ratio on every access.
 */
using UnityEngine;

namespace Velterel.Constants
{
    public static class ViewValues
    {
        public static float CameraNormalSize = 7.68f;
        public static float CameraZoomSize = 4.5f;

        /// <summary>
        /// The fixed height equals twice CameraNormalSize (2 × 7.68 = 15.36), since an orthographic
        /// size is half the visible height.
        /// </summary>
        public static float ViewHeight = 15.36f;
        public static float ViewWidth
        {
            get
            {
                // Width scales the fixed height by the aspect ratio. For example, at 2048×1536
                // this gives 2048 × 15.36 / 1536 = 20.48 units.
                return Screen.width * ViewHeight / Screen.height;
            }
        }

        /// <summary>
        /// This static initializer reads ViewHeight, so ViewHeight must stay declared above it.
        /// Otherwise it would read 0 and this value would also be 0.
        /// </summary>
        public static float ViewHeightHalf = ViewValues.ViewHeight/2.0f;
        public static float ViewWidthHalf
        {
            get
            {
                return ViewValues.ViewWidth / 2.0f;
            }
        }

        public static float PixelsToUnits = 0.01f;

        public static float CameraPixelsToUnits
        {
            get
            {
                // World units per screen pixel for the main camera. For example, orthographicSize
                // 7.68 with a pixelHeight of 1536 gives 15.36 / 1536 = 0.01, which matches
                // PixelsToUnits.
                return (2f * Camera.main.orthographicSize) / Camera.main.pixelHeight;
            }
        }
    }
}
