/*
 * Exposes the badge's background Image, which LanguageItem recolors on selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownloadIcon : MonoBehaviour
{
    [SerializeField] 
    public Image bgImage;
}
