using UnityEngine;

namespace Ixberex
{
    public static class ShaderFinder
    {
        public static Shader FindShader(string shaderName)
        {
            Shader shader = Shader.Find(shaderName);
            if (shader == null)
            {
                Log.e("Can't find shader " + shaderName);
            }
            return shader;
        }
    }
}
