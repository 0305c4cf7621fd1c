/*
 * Singleton secondary camera that renders into its own screen-sized texture and copies its parent
 * camera's field of view every frame.
 */
using BeastBreaker.Data;
using UnityAsync;
using UnityEngine;
using Velsazo;

namespace BeastBreaker.Effects
{
    public class ShaderCam : VoSingleton<ShaderCam>
    {
        public Camera cam { get; private set; }
        public Camera parentCam { get; private set; }
        public MaterialPropertyBlock matBlock { get; private set; }
        public RenderTexture renderTex => cam.targetTexture;

        public System.Action onNewTexture;

        public override void Awake()
        {
            base.Awake();
            cam = GetComponent<Camera>();
            parentCam = transform.parent.GetComponent<Camera>();
            InitializeRenderTexture();
        }

        void Update()
        {
            cam.fieldOfView = parentCam.fieldOfView;
        }

        void InitializeRenderTexture()
        {
            if (cam.targetTexture != null)
                cam.targetTexture.Release();

            // The old texture is released before it is replaced. The new one matches the screen
            // size at Awake and has a 24-bit depth buffer, and the property block exposes it to
            // shaders under the name RenderTex.
            cam.targetTexture = new RenderTexture(Screen.width, Screen.height, 24);
            onNewTexture?.Invoke();
            matBlock = new MaterialPropertyBlock();
            matBlock.SetTexture("RenderTex", renderTex);
        }
    }
}
