/*
 * Keeps one parent transform and one Y coordinate per row, captures each parent's local position
 * at Start, and lets callers push a container back by 10 units on z and later put every parent
 * back. The restore step reads _startPositions by the same index as _parents, so it depends on
 * Start having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using Velterel.View.Utils;

public class MatchItPiecesContainer : MonoBehaviour {

	[SerializeField] private List<Transform> _parents;

	[SerializeField] private List<float> _containersYCoords;

	List<Vector3> _startPositions = new List<Vector3>();

	private void Start() {
		for (int i = 0; i < _parents.Count; i++) {
			_startPositions.Add(_parents[i].transform.localPosition);
		}
	}

	public Transform GetParentFor(int rowIndex) {
		return _parents[rowIndex];
	}

	public float GetContainerY(int rowIndex) {
		return _containersYCoords[rowIndex];
	}

	public void ShiftContainerDownOnZ(int containerIndex) {
		// Row 0 and any index past the last parent are left where they are.
		if (containerIndex == 0 || containerIndex > _parents.Count - 1) {
			return;
		}
		var pos = _parents[containerIndex].transform.localPosition;
		pos.z += 10;
		_parents[containerIndex].transform.localPosition = pos;
	}

	public void ReturnContainersToOriginalZ() {
		for (int i = 0; i < _parents.Count; i++) {
			_parents[i].transform.localPosition = _startPositions[i];
		}
	}
}
