/*
 * Scales a size uniformly against a container: fill uses the larger axis ratio so the result
 * covers the container, and fit uses the smaller so it stays inside.
 */
using UnityEngine;

namespace Velterel.View.Utils
{
    public static class RectUtil
    {
        public static float ScaleToFillValue(Vector2 demensions, Vector2 container)
        {
            return Mathf.Max(container.x/demensions.x, container.y/demensions.y);
        }

        public static float ScaleToFitValue(Vector2 demensions, Vector2 container)
        {
            return Mathf.Min(container.x/demensions.x, container.y/demensions.y);
        }
        
        public static Vector2 Fill(Vector2 demensions, Vector2 container)
        {
            // Example: size (200,100) in container (100,100) gives ratios 0.5 and 1, so Fill
            // returns (200,100) and Fit returns (100,50).
            float value = ScaleToFillValue(demensions, container);
            return new Vector2(demensions.x * value, demensions.y * value);
        }

        public static Vector2 Fit(Vector2 demensions, Vector2 container)
        {
            float value = ScaleToFitValue(demensions, container);
            return new Vector2(demensions.x*value, demensions.y*value);
        }
    }
}
