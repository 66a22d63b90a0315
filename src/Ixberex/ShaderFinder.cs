/*
 * Looks up a shader by name with Unity's Shader.Find.
 */
using UnityEngine;

namespace Ixberex
{
    public static class ShaderFinder
    {
        public static Shader FindShader(string shaderName)
        {
            return Shader.Find(shaderName);
        }
    }
}
