/*
 * Applies the shader camera's property block to this object's renderer, and reapplies it whenever
 * the camera announces a new texture.
 */
using BeastBreaker.Data;
using UnityEngine;

namespace BeastBreaker.Effects
{
    [RequireComponent(typeof(Renderer))]
    public class ShaderCamMaterial : MonoBehaviour
    {
        void OnEnable()
        {
            ShaderCam shaderCam = ShaderCam.I;
            // Without a ShaderCam instance, the component switches itself off instead of
            // subscribing.
            if (shaderCam == null) { enabled = false; return; }
            shaderCam.onNewTexture += UpdateShaderTexture;
            UpdateShaderTexture();
        }

        void OnDisable()
        {
            ShaderCam shaderCam = ShaderCam.I;
            if (shaderCam == null) return;
            shaderCam.onNewTexture -= UpdateShaderTexture;
        }

        void UpdateShaderTexture()
        {
            Renderer renderer = GetComponent<Renderer>();
            renderer.SetPropertyBlock(ShaderCam.I.matBlock);
        }
    }
}
