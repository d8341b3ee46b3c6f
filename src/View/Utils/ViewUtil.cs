/*
 * Creates scene objects: prefab clones parented under a root, quads and meshes drawn with a shared
 * vertex-colour material, and bone-animated armatures built from skeleton data plus per-animation
 * metadata. It also clears a transform's children and interpolates a scale factor from the
 * camera's aspect ratio. Every Instantinate overload funnels into the GameObject overload, and
 * both CreateQuadWith overloads build on CreateQuad.
 */
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Factorys;
using Velterel.Service.Json;
using UnityEngine;
using System.Collections.Generic;

namespace Velterel.View.Utils
{
	public static class ViewUtil
	{
		#region Public methods

		/// <summary>
		/// Extension form: clones the component's GameObject without keeping its world position and
		/// returns the clone's component of type T.
		/// </summary>
		public static T Instantinate<T>(this T prefab, Transform root, bool setAsFirstSibling = false) where T : Component
		{
			var go = Instantinate(prefab.gameObject, root, setAsFirstSibling, false);
			return go.GetComponent<T>();
		}

		public static T Instantinate<T>(string prefabPath, Transform root, bool setAsFirstSibling = false)
		{
			// Loads the prefab by a path relative to a Resources folder, written without a file
			// extension.
			var prefab = (GameObject) Resources.Load(prefabPath);
			var go = Instantinate(prefab, root, setAsFirstSibling, false);
			return go.GetComponent<T>();
		}

		public static GameObject Instantinate(GameObject prefab, Transform root, bool setAsFirstSibling, bool worldPositionStays)
		{
			var go = Object.Instantiate(prefab);
			// Copying the prefab's name drops the "(Clone)" suffix Unity adds to instantiated
			// objects.
			go.name = prefab.name;
			// With worldPositionStays false, the prefab's local position, rotation and scale are
			// kept relative to root.
			go.transform.SetParent(root, worldPositionStays);

			if (setAsFirstSibling)
			{
				go.transform.SetAsFirstSibling();
			}

			return go;
		}

		public static void DestroyChildren(Transform transform)
		{
			// Object.Destroy is deferred to the end of the frame, so childCount and child indices
			// stay valid throughout the loop.
			for (var i = transform.childCount - 1; i >= 0; i--)
			{
				var go = transform.GetChild(i).gameObject;
				Object.Destroy(go);
			}
		}

		public static GameObject CreateQuadWith(string name, Color color, float width, float height, Vector2 pivot)
		{
			var go = CreateQuad(name, width, height, pivot);
			go.GetComponent<MeshRenderer>().sharedMaterial = Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial;
			// The colour goes into the mesh's vertices rather than the shared material, so quads
			// of different colours can share one material.
			MeshUtil.ChangeVerticesColor(go.GetComponent<MeshFilter>().mesh, color);
			return go;
		}

		public static GameObject CreateQuadWith(string name, Material material, float width, float height, Vector2 pivot)
		{
			var go = CreateQuad(name, width, height, pivot);
			go.GetComponent<MeshRenderer>().sharedMaterial = material;
			return go;
		}

		public static GameObject CreateFullScreenMesh(string name, string path, Transform parent = null)
		{
			var quad = new GameObject();
			quad.name = name;
			quad.AddComponent<MeshRenderer>().sharedMaterial = Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial;
			var mesh = Resources.Load<Mesh>(path);
			quad.AddComponent<MeshFilter>().mesh = mesh;

			// The object still has an identity transform here, so the renderer bounds give the
			// mesh's own size for the fill scale.
			var bounds = quad.GetComponent<MeshRenderer>().bounds;
			var scaleFactor = RectUtil.ScaleToFillValue(new Vector2(bounds.size.x, bounds.size.y),
				new Vector2(Constants.ViewValues.ViewWidth, Constants.ViewValues.ViewHeight));
			// Scale is set before parenting; SetParent keeps the world transform, so the fill size
			// holds under a scaled parent.
			quad.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1f);

			if (parent != null)
			{
				quad.transform.SetParent(parent);
			}

			// Set after parenting, so the position is local to the parent when one is given.
			quad.transform.localPosition = new Vector3(0f, 0f, 100f);
			return quad;
		}

		public static GameObject CreateSimpleMesh(string name, string path, Transform parent = null)
		{
			var quad = new GameObject();
			quad.name = name;
			quad.AddComponent<MeshRenderer>().sharedMaterial = Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial;
			var mesh = Resources.Load<Mesh>(path);
			quad.AddComponent<MeshFilter>().mesh = mesh;

			if (parent != null)
			{
				quad.GetComponent<Transform>().SetParent(parent);
			}

			return quad;
		}

		public static GameObject CreateSimpleMesh(string name, Mesh mesh)
		{
			var quad = new GameObject();
			quad.name = name;
			quad.AddComponent<MeshRenderer>().sharedMaterial = Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial;
			quad.AddComponent<MeshFilter>().mesh = mesh;
			return quad;
		}

		public static Armature CreateMeshedBoneAnimation(string assetsPath, string animationName, 
			bool playOnCreated = true, string regularSkeleton = "skeleton", bool isUILayer = false)
		{
			// assetsPath is joined to the skeleton name with no separator, so any separator must
			// already end assetsPath.
			var rawData = Velterel.Utils.DataUtil.LoadRawData(assetsPath + regularSkeleton);

			// The metadata for animationName supplies the armature, skeleton and base animation
			// names used to build and start the armature.
			var armatureName = Constants.BoneAnimations.MetaData.GetFor(animationName).ArmatureName;
			var skeletonName = Constants.BoneAnimations.MetaData.GetFor(animationName).SkeletonName;
			var baseAnimationName = Constants.BoneAnimations.MetaData.GetFor(animationName).BaseAnimationName;
			return CreateMeshedArmature(rawData, armatureName, skeletonName, baseAnimationName, assetsPath, playOnCreated, isUILayer);
		}

		public static Armature CreateMeshedBoneAnimationSerialized(string assetsPath, string animationName, bool playOnCreated = true,
			string regularSkeleton = "skeleton")
		{
			// Same flow as CreateMeshedBoneAnimation, but the data is loaded as an
			// AnimationSerializable object and parsed by the serialized parser, and no UI-layer
			// flag is passed on.
			var animationSerializable = Velterel.Utils.DataUtil.LoadRawData<AnimationSerializable>(assetsPath + regularSkeleton);

			var armatureName = Constants.BoneAnimations.MetaData.GetFor(animationName).ArmatureName;
			var skeletonName = Constants.BoneAnimations.MetaData.GetFor(animationName).SkeletonName;
			var baseAnimationName = Constants.BoneAnimations.MetaData.GetFor(animationName).BaseAnimationName;
			return CreateMeshedArmatureSerialized(animationSerializable, armatureName, skeletonName, baseAnimationName, assetsPath, playOnCreated);
		}

		/// <summary>
		/// Linear in aspect ratio: returns scaleFor4to3 at 4:3 and scaleFor16to9 at 16:9, and
		/// extrapolates outside that range. Example: 0.8 at 4:3 and 1 at 16:9 with aspect 1.5 gives
		/// 0.8 + 0.2 × 0.375 = 0.875. Requires Camera.main to exist.
		/// </summary>
		public static float GetScaleFactorFor(float scaleFor16to9, float scaleFor4to3)
		{
			var aspect16to9 = 16f / 9f;
			var aspect4to3 = 4f / 3f;

			var scaleDelta = scaleFor16to9 - scaleFor4to3;
			var aspectDelta = aspect16to9 - aspect4to3;

			var currentAspectDelta = Camera.main.aspect - aspect4to3;

			var scaleDeltaFactor = currentAspectDelta / aspectDelta;
			return scaleFor4to3 + scaleDelta * scaleDeltaFactor;
		}

		#endregion Public methods

		#region Private methods

		private static Armature CreateMeshedArmature(Dictionary<string, object> skeletonRawData, string armatureName,
			string skeletonDataName, string animationName, string pathToMeshes, bool playWhenCreated = true, bool isUILayer = false)
		{
			// A new factory per call holds only this skeleton's data, registered under the
			// skeleton's own name.
			var factory = new UnityFactory();
			var skeletonData = Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects.ObjectDataParser.ParseSkeletonData(skeletonRawData);

			factory.AddSkeletonData(skeletonData, skeletonData.Name);
			var armature = factory.BuildMeshedArmature(skeletonDataName, armatureName,
				pathToMeshes, string.Empty, 1f, isUILayer);


			Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock.Clock.Add(armature);
			if (playWhenCreated)
			{
				armature.Animation.GotoAndPlay(animationName, -1f, -1f, 0f, 0, null, "sameLayerAndGroup", true, true, true, false);
			}

			return armature;
		}

		private static Armature CreateMeshedArmatureSerialized(AnimationSerializable skeletonRawData, string armatureName,
			string skeletonDataName, string animationName, string pathToMeshes, bool playWhenCreated = true)
		{
			var factory = new UnityFactory();
			var skeletonData = Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects.ObjectDataParserSerialized.ParseSkeletonData(skeletonRawData);

			factory.AddSkeletonData(skeletonData, skeletonData.Name);
			var armature = factory.BuildMeshedArmature(skeletonDataName, armatureName, pathToMeshes);

			Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock.Clock.Add(armature);
			if (playWhenCreated)
			{
				armature.Animation.GotoAndPlay(animationName, -1f, -1f, 0f, 0, null, "sameLayerAndGroup", true, true, true, false);
			}

			return armature;
		}

		private static GameObject CreateQuad(string name, float width, float height, Vector2 pivot)
		{
			var quad = new GameObject();
			quad.name = name;
			quad.AddComponent<MeshRenderer>();

			// Unit square offset by pivot: x spans -pivot.x to 1 - pivot.x and y spans pivot.y - 1
			// to pivot.y, so pivot (0, 0) puts the origin at the top-left corner and (0.5, 0.5)
			// centres it.
			Vector3[] vertices = {
				new Vector3(-pivot.x, pivot.y - 1f),
				new Vector3(1 - pivot.x, pivot.y),
				new Vector3(1 - pivot.x, pivot.y - 1f),
				new Vector3(-pivot.x, pivot.y)
			};

			// Both triangles wind clockwise when seen from negative z, the side Unity treats as
			// the front for a camera looking along +z.
			int[] triangles = { 0, 1, 2, 1, 0, 3 };

			var uvs = new[]
			{
				new Vector2(0.0f, 0.0f),
				new Vector2(1f, 1f),
				new Vector2(1f, 0.0f),
				new Vector2(0.0f, 1f)
			};

			var mesh = new Mesh();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.uv = uvs;
			quad.AddComponent<MeshFilter>().mesh = mesh;
			// The size comes from the transform scale, so the mesh stays a unit quad whatever the
			// width and height are.
			quad.transform.localScale = new Vector3(width, height, 1f);
			return quad;
		}

		#endregion Private methods
	}
}
