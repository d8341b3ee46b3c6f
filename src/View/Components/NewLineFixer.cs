/*
 * Each time the object is enabled, replaces every literal NEWLINE token in the sibling Text
 * component with a line break, caching that component once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Components
{
	public class NewLineFixer : MonoBehaviour
	{
		private const string ReplacedName = "NEWLINE";
		private const string NewName = "\n";

		private Text _text;
		private bool _inited;

		private void OnEnable()
		{
			InitIfNotYet();
			_text.text = _text.text.Replace(ReplacedName, NewName);
		}

		private void InitIfNotYet()
		{
			if (!_inited)
			{
				_text = gameObject.GetComponent<Text>();

				_inited = true;
			}
		}
	}
}
