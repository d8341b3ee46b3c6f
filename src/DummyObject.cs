/*
 * Exposes an inspector-set bone animation name through one getter.
 */
using UnityEngine;

public class DummyObject : MonoBehaviour
{
    [SerializeField] private string _boneAnimationName;

    public string GetAnimationName ()
    {
        return _boneAnimationName;
    }
}
