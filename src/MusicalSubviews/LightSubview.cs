/*
 * Builds a procedural stage-light mesh. Awake creates a child mesh object and fills it with a
 * fading beam, three round flares and two corner lights. UpdateMesh rebuilds all geometry from a
 * horizontal offset that shifts the beam's bottom edge and two flares. MoveCoroutine is a loop
 * that tweens that offset left, right and back with pauses.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Velterel.Constants;
using Velterel.View.Utils;

namespace Velterel.MusicalSubviews
{
	public class LightSubview : MonoBehaviour
	{
		#region OPTIONS
		private const float Height = 9.92f;
		private const float HalfWidthBottom = 5.0f;
		private const float HalfWidthTop = 2.5f;
		private const float AlphaTransition = 1f;
		private const float MoveOffset = 5.0f;
		private const float MoveTime = 2.0f;
		private const float PauseTime = 5f;
		#endregion OPTIONS

		#region DATA
		private static Color WhiteAlpha08 = new Color(1f, 1f, 1f, 0.8f);
		private static Color WhiteAlpha06 = new Color(1f, 1f, 1f, 0.6f);
		private static Color WhiteAlpha04 = new Color(1f, 1f, 1f, 0.4f);
		private static Color WhiteAlpha0 = new Color(1f, 1f, 1f, 0f);

		/// <summary>
		/// Shared by the child object and every UpdateMesh call, which overwrites its data.
		/// </summary>
		private Mesh _mesh;
		private float _offset;

		#endregion DATA

		#region UNO METHODS

		private void Awake()
		{
			this.CreateLightObject();
			this.UpdateMesh(this._offset);
		}

		private void CreateLightObject()
		{
			this._mesh = new Mesh();
			GameObject lightObject = ViewUtil.CreateSimpleMesh("Light", this._mesh);
			lightObject.transform.SetParent(transform, false);
		}

		private void UpdateMesh(float offsetX)
		{
			MeshUtil.MetaMesh metaMesh = new MeshUtil.MetaMesh();
			// The beam's top lies on y = 0, with outer points at ±3.5 and inner points at ±2.5.
			// Its bottom edge c2..c1 lies 9.92 lower, is 10 wide and is shifted by offsetX.
			Vector2 a1 = new Vector2(-HalfWidthBottom + 1.5f, 0f);
			Vector2 a2 = new Vector2(-HalfWidthTop, 0);
			Vector2 b1 = new Vector2(HalfWidthTop, 0);
			Vector2 b2 = new Vector2(HalfWidthBottom - 1.5f, 0f);

			Vector2 c1 = new Vector2(HalfWidthBottom + offsetX, -Height);
			Vector2 c2 = new Vector2(-HalfWidthBottom + offsetX, -Height);

			// Alpha 0.8 appears only at the inner top points a2 and b1, so the beam fades toward
			// its bottom and its outer top corners.
			MeshUtil.AddTriangle(metaMesh, WhiteAlpha0, WhiteAlpha0, WhiteAlpha08, c2, a1, a2);
			MeshUtil.AddTriangle(metaMesh, WhiteAlpha0, WhiteAlpha08, WhiteAlpha08, c2, a2, b1);
			MeshUtil.AddTriangle(metaMesh, WhiteAlpha0, WhiteAlpha08, WhiteAlpha0, c2, b1, c1);
			MeshUtil.AddTriangle(metaMesh, WhiteAlpha0, WhiteAlpha08, WhiteAlpha0, c1, b1, b2);

			// Two flares follow the offset at reduced rates while the middle one stays put. For
			// example, offsetX = -5 moves the first to (-7, -4) and the third to (5.15, -4.4).
			this.AddFlare(metaMesh, new Vector2(-6f + offsetX * 0.2f, -3.5f + offsetX * 0.1f), 1.3f);
			this.AddFlare(metaMesh, new Vector2(-5.5f, -15f), 1.4f);
			this.AddFlare(metaMesh, new Vector2(6.5f + offsetX * 0.27f, -4.4f), 1.6f);

			this.AddLeftLight(metaMesh);
			this.AddRightLight(metaMesh);

			MeshUtil.ApplyFor(this._mesh, metaMesh);
		}

		private void AddFlare(MeshUtil.MetaMesh metaMesh, Vector2 center, float radius)
		{
			MeshUtil.AddCircle(metaMesh, center, radius, WhiteAlpha04, WhiteAlpha0);
		}

		private void AddLeftLight(MeshUtil.MetaMesh metaMesh)
		{
			// Alpha 0.6 appears only at point a, so each corner light fades away from the top edge
			// of the view.
			Vector2 a = new Vector2(-ViewValues.ViewWidthHalf, 1f);
			Vector2 b = new Vector2(-ViewValues.ViewWidthHalf + 6, -7);
			Vector2 c = new Vector2(-ViewValues.ViewWidthHalf + 2, -9);
			Vector2 d = new Vector2(-ViewValues.ViewWidthHalf - 1f, -2);
			Vector2 e = new Vector2(-ViewValues.ViewWidthHalf + 3, 0f);

			MeshUtil.AddTriangle(metaMesh, WhiteAlpha06, WhiteAlpha0, WhiteAlpha0, a, b, c);
			MeshUtil.AddTriangle(metaMesh, WhiteAlpha0, WhiteAlpha0, WhiteAlpha06, c, d, a);
			MeshUtil.AddTriangle(metaMesh, WhiteAlpha0, WhiteAlpha06, WhiteAlpha0, b, a, e);
		}

		private void AddRightLight(MeshUtil.MetaMesh metaMesh)
		{
			// Mirrors AddLeftLight about x = 0, with each triangle's vertex order reversed so the
			// winding stays the same after the mirror.
			Vector2 a = new Vector2(ViewValues.ViewWidthHalf, 1f);
			Vector2 b = new Vector2(ViewValues.ViewWidthHalf - 6, -7);
			Vector2 c = new Vector2(ViewValues.ViewWidthHalf - 2, -9);
			Vector2 d = new Vector2(ViewValues.ViewWidthHalf + 1f, -2);
			Vector2 e = new Vector2(ViewValues.ViewWidthHalf - 3, 0f);

			MeshUtil.AddTriangle(metaMesh, WhiteAlpha0, WhiteAlpha0, WhiteAlpha06, c, b, a);
			MeshUtil.AddTriangle(metaMesh, WhiteAlpha06, WhiteAlpha0, WhiteAlpha0, a, d, c);
			MeshUtil.AddTriangle(metaMesh, WhiteAlpha0, WhiteAlpha06, WhiteAlpha0, e, a, b);
		}

		private IEnumerator MoveCoroutine()
		{
			while (true)
			{
				yield return new WaitForSeconds(PauseTime); //pause 1

				// Each tween stores the value in _offset and rebuilds the mesh on every update.
				// The cycle tweens to -5 over 1 s, to +5 over 2 s and back to 0 over 1 s. Each
				// wait is the tween's duration plus 5 s, on top of the 5 s pause that opens each
				// cycle.
				DOTween.To(() => this._offset, delegate (float value) {
					this.UpdateMesh(this._offset = value);
				}, -MoveOffset, AlphaTransition);

				yield return new WaitForSeconds(PauseTime + AlphaTransition); //wait pause 1 + half move

				DOTween.To(() => this._offset, delegate (float value) {
					this.UpdateMesh(this._offset = value);
				}, MoveOffset, MoveTime);

				yield return new WaitForSeconds(PauseTime + MoveTime); //wait move + pause 2

				DOTween.To(() => this._offset, delegate (float value) {
					this.UpdateMesh(this._offset = value);
				}, 0f, AlphaTransition);

				yield return new WaitForSeconds(PauseTime + AlphaTransition); //wait half move
			}
		}

		#endregion UNO METHODS
	}
}
