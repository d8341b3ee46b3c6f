using Velterel.Model;
using Velterel.View.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.OptionsSubviews
{
	public class StatsAnimalItemView : MonoBehaviour
	{
		[SerializeField] private Text _textPlace;
		[SerializeField] private Text _textAnimalName;

		public void Initialize(int place, string animalKey)
		{
			_textPlace.text = place.ToString();
			ArabicLabelsUtil.SetSimpleOrArab(_textAnimalName, LocalizationModel.GetStringFor(animalKey));
		}
	}
}
