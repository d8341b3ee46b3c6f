/*
 * Shader name strings shared as static fields: two plain variants and two stencil variants, one of
 * which is the stencil mask shader.
 */
using UnityEngine;

namespace Velterel.Constants
{
    public static class ShaderNames    {

        public static string OnlyVerticesColor = "cylaVik/Only Vertices Color";
        public static string TextureAndVerticesColor = "cylaVik/Texture And Vertices Color";

        public static string OnlyVerticesColorStencil = "cylaVik/Only Vertices Color Stencil";
        public static string StencilMask = "cylaVik/Stencil Mask";
    }
}
