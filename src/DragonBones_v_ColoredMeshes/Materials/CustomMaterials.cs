using UnityEngine;
using Velterel.Constants;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials {
	//Shared materials of the coloured meshes, made once from the game's shaders
	public static class CustomMaterials {
		private static Material _onlyVerticesColorMaterial;
		private static Material _stencilAddMaterial;
		private static Material _stencilRenderAt1Material;

		//Draws the mesh in its vertices' colours
		public static Material OnlyVerticesColorMaterial {
			get {
				return GetOrCreate(ref _onlyVerticesColorMaterial, ShaderNames.OnlyVerticesColor);
			}
		}

		//Writes the mask of a fading armature into the stencil
		public static Material StencilAddMaterial {
			get {
				return GetOrCreate(ref _stencilAddMaterial, ShaderNames.StencilMask);
			}
		}

		//Draws vertices' colours only where the stencil mask is set
		public static Material StencilRenderAt1Material {
			get {
				return GetOrCreate(ref _stencilRenderAt1Material, ShaderNames.OnlyVerticesColorStencil);
			}
		}

		private static Material GetOrCreate (ref Material material, string shaderName) {
			if (material == null) {
				material = new Material(Shader.Find(shaderName));
				material.name = shaderName;
			}
			return material;
		}
	}
}
