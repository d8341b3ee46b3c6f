/*
 * Moves one snowflake or snowball down while swaying it sideways, and reports when it has dropped
 * far enough. Initialize picks the mesh, and StartFall sets the start point, drop distance and
 * speed and arms the motion. FixedUpdate then advances the position each physics step and raises
 * the completion callback once the drop is reached.
 */
using System;
using UnityEngine;

public class OfflineIceSnow : MonoBehaviour
{
	private const int SNOW_MESH_BALL = 0;
	private const int SNOW_MESH_FLAKE = 1;
	private const float X_OFFSET_MAX = 1.5f;
	private const float WOBBLE_START_FACTOR = 2f;
	private const float WOBBLE_RANDOM_SHIFT_RANGE = 1f;

	[SerializeField]
	private Mesh[] _snowMeshes;

	[SerializeField]
	private MeshFilter _meshFilter;

	public Action<OfflineIceSnow> OnFallComplete;

	private int _snowType;

	private bool _isFalling;

	private float _startX;

	private float _startY;
	private float _fallingHeight;
	private float _fallingSpeed;

	private double _rad;
	private float  _wobble_factor;


	public void Initialize(int meshType)
	{
		// Any mesh type other than the two known indices falls back to the ball, so the mesh
		// lookup below only ever uses index 0 or 1.
		if (meshType != SNOW_MESH_BALL && meshType != SNOW_MESH_FLAKE)
		{
			meshType = SNOW_MESH_BALL;
		}

		_snowType = meshType;
		_meshFilter.mesh = _snowMeshes[meshType];
	}

	public int GetSnowType()
	{
		return _snowType;
	}

	public void StartFall(float xPosition, float yPosition, float fallingHeight, float fallingSpeed)
	{
		transform.localPosition = new Vector3(xPosition, yPosition, 0);
		// Sway speed is 2 plus a random value from 0 to 1, so neighbouring flakes sway out of
		// step.
		_wobble_factor = WOBBLE_START_FACTOR + UnityEngine.Random.Range(0, WOBBLE_RANDOM_SHIFT_RANGE);

		_startX = xPosition;
		_startY = yPosition;
		_fallingHeight = fallingHeight;
		_fallingSpeed = fallingSpeed;

		_isFalling = true;
	}

	private void FixedUpdate()
	{
		if (_isFalling)
		{
			_rad += Time.fixedDeltaTime * _wobble_factor;

			// X is set absolutely around the start X rather than added to, so the sway never
			// drifts and stays within 1.5 units either side.
			var xOffset = (float)Math.Sin(_rad) * X_OFFSET_MAX;
			// Example: with a 0.02 s step and a factor of 2.5, the angle grows by 0.05 per step,
			// and a fall speed of 10 lowers y by 0.2 per step.
			var yOffset = -Time.fixedDeltaTime * _fallingSpeed;

			transform.localPosition = new Vector3(
				_startX + xOffset,
				transform.localPosition.y + yOffset,
				0
			);

			// Completion is judged against the recorded start Y: starting at 5 with a height of
			// 10, the callback fires once y goes below -5.
			if (transform.localPosition.y < _startY - _fallingHeight)
			{
				if (OnFallComplete != null)
					OnFallComplete.Invoke(this);
			}
		}
	}
}
