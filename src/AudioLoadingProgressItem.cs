/*
 * Displays one label string, such as a download percentage, in both a TextMeshPro text and a
 * legacy Text that goes through SetSimpleOrArab.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Velterel.View.Components;


public class AudioLoadingProgressItem : MonoBehaviour
{
   [SerializeField]
   private TextMeshProUGUI _text;

   [SerializeField]
   private Text _textNameHierogly;

    public void SetText(string text)
    {
        _text.text = text;
        _textNameHierogly.SetSimpleOrArab(text);
    }
}
