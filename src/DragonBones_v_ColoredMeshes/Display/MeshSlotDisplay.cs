/*
 * Builds a GameObject that renders one mesh from Resources with a vertex-color material, and tints
 * it by writing per-vertex colors. A base color array is kept: ChangeColor multiplies it by a
 * tint, while ChangeBaseColor overwrites it. When fade mode is on at construction, a copy of the
 * object becomes a stencil mask, which is switched on only for colors with alpha above 0. Fade
 * mode also swaps the main material to one drawing with the stencil.
 */
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Core;


namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Display {
	public class MeshSlotDisplay : ISlotDisplay {
		public MeshSlotDisplay (string pathToMeshes, string meshName, float pivotX, float pivotY) {
			// Load resources
			var prefab = new GameObject();
			prefab.name = meshName;
			_transform = prefab.transform;
			var meshFilter = prefab.AddComponent<MeshFilter>();
			_meshRenderer = prefab.AddComponent<MeshRenderer>();
			_meshRenderer.sharedMaterial = CustomMaterials.OnlyVerticesColorMaterial;

			_mesh = Resources.Load<Mesh>(pathToMeshes + meshName);
			meshFilter.mesh = _mesh;
			// Reading MeshFilter.mesh gives this renderer its own mesh instance, so later color
			// writes do not alter the loaded asset.
			_mesh = meshFilter.mesh;
			
			if (_mesh.colors.Length > 0) {
				_baseVerticesColors = _mesh.colors; //Если в меше есть цвета, то использовать их как базовые
			} else {
				_baseVerticesColors = new Color[_mesh.vertices.Length];
				for (int i = 0; i < _baseVerticesColors.Length; i++) {
					_baseVerticesColors[i] = Color.white; //Иначе использовать белый цвет как базовый
				}
			}

			// The pivot is applied in Unity units at 0.01 per source unit, with X negated.
			_transform.localPosition = new Vector3(-pivotX * 0.01f, pivotY * 0.01f, 0);

			// Called after the pivot is set, so the mask clone starts at the same place.
			CreateMaskIfNeed (prefab);
		}

		void ISlotDisplay.ChangeColor (Color color) {
			ChangeMaskEnableIfNeed (color);

			//Умножаем каждый вершинный базовый цвет на переданный цвет и записываем результат обратно в массив цветов вершин
			Color[] verticesColors = new Color[_baseVerticesColors.Length];
			for (int i = 0; i < verticesColors.Length; i++) {
				// Component-wise product: for example, base (1, 0.5, 0.5, 1) times tint (0.5, 1,
				// 1, 0.5) gives (0.5, 0.5, 0.5, 0.5). A new array is used so the base stays intact
				// for later tints.
				verticesColors[i] = _baseVerticesColors[i] * color;
			}
			
			_mesh.colors = verticesColors;
		}
		
		void ISlotDisplay.ChangeBaseColor (Color color) {
			ChangeMaskEnableIfNeed (color);

			for (int i = 0; i < _baseVerticesColors.Length; i++) {
				// Every vertex gets the same color, so any per-vertex colors loaded from the mesh
				// are replaced, and later tints multiply this flat color.
				_baseVerticesColors[i] = color;
			}
			_mesh.colors = _baseVerticesColors;//Записываем базовый цвет в цвета вершин
		}

		Bounds ISlotDisplay.GetWorldBounds(){
			return _meshRenderer.bounds;
		}
			
		void ISlotDisplay.AddMeshColliders () {
			_transform.gameObject.AddComponent<MeshCollider>();
		}
		
		void ISlotDisplay.AddBox2DColliders () {
			_transform.gameObject.AddComponent<BoxCollider2D>();
		}

		void ISlotDisplay.ChangeMaterialForFadeMode () {
			// Without a mask, the material is left unchanged.
			if (_maskMeshRenderer != null) {
				_meshRenderer.sharedMaterial = CustomMaterials.StencilRenderAt1Material;
			}
		}
		
		void ISlotDisplay.ChangeMaterialForDefaultMode () {
			_meshRenderer.sharedMaterial = CustomMaterials.OnlyVerticesColorMaterial;
		}
		
		Transform ISlotDisplay.UnityTransform {
			get {
				return _transform;
			}
		}
		
		bool ISlotDisplay.IsChildArmature {
			get {
				return false;
			}
		}

		Armature ISlotDisplay.ChildArmature {
			get {
				return null;
			}
		}

		private void CreateMaskIfNeed (GameObject prefab) {
			//Создаем слой для маски, только если активирован режим использования маски
			if (DragonBones.IsCreateFadeArmatureMode) {
				// Add mask
				var mask = Object.Instantiate(prefab, _transform, true);

				mask.name = prefab.name + "_Mask";
				var maskTransform = mask.transform;
				// The clone is instantiated under _transform keeping world position, then shifted
				// one world unit along +Z from the main mesh.
				maskTransform.position += Vector3.forward;

				_maskMeshRenderer = mask.GetComponent<MeshRenderer>();
				_maskMeshRenderer.sharedMaterial = CustomMaterials.StencilAddMaterial;
			}
		}

		private void ChangeMaskEnableIfNeed (Color color) {
			if (_maskMeshRenderer != null) {
				// A fully transparent color (alpha 0) disables the mask renderer, and any visible
				// alpha enables it again.
				_maskMeshRenderer.enabled = (color.a > 0f);
			}
		}

        private Transform _transform;
		private Color[] _baseVerticesColors;//Массив базовых цветов вершин.
		private Mesh _mesh;
		private MeshRenderer _meshRenderer;
		private MeshRenderer _maskMeshRenderer;
	}
}
