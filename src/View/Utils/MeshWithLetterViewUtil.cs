/*
 * Creates a mesh object named after the letter and puts under it a TextMesh, loaded from
 * Resources, that shows the letter.
 */
using UnityEngine;

namespace Velterel.View.Utils
{
    public static class MeshWithLetterViewUtil
    {
        private static GameObject CreateMeshWithLetter(string letter, string meshPath, string letterPath, Transform rootTransform, Vector3 letterLocalPosition, out TextMesh text)
        {
            GameObject obj = ViewUtil.CreateSimpleMesh(letter, meshPath, rootTransform);
            Transform letterParent = obj.transform;
            var textComponent = Resources.Load<TextMesh>(letterPath);
            text = ViewUtil.Instantinate<TextMesh>(textComponent, letterParent, false);
            text.text = letter;
            // Adds the offset to the prefab's own local position instead of replacing it.
            text.transform.localPosition += letterLocalPosition;

            return obj;
        }
    }
}
