/*
 * Configures a Projector, and a Camera on the same object if there is one, to share size, depth
 * and projection mode so the camera's view lines up with the projected area. The camera renders
 * CameraLayerMask onto a transparent background, and the projector's material receives that
 * texture and ShadowColor. Update disables the component on its first frame, so settings only
 * apply when SetPara is called.
 */
using UnityEngine;
 
namespace FastShadow
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Projector))]
    public class FastShadow : MonoBehaviour
    {
        public float Size = 0f;
        public float Depth = 0f;
 
        public Texture shadowTexture = null;
        public LayerMask CameraLayerMask;
        public LayerMask ProjectorLayerMask;
        public Color ShadowColor;
        private Camera sCamera;
        private Projector sProjector;
        private Texture sRenderTexture;
        private Material sMaterial;
        public bool orthographic;
        public void Update()
        {
            // Nothing per-frame happens here. Changes to the fields take effect only through a
            // call to SetPara.
            enabled = false;
        }
 
        public void SetPara()
        {
 
            sCamera = GetComponent<Camera>();
 
            if (sCamera)
            {
                sCamera.clearFlags = CameraClearFlags.SolidColor;
                // Clearing to zero alpha leaves only the rendered casters visible in the texture.
                sCamera.backgroundColor = new Color(0.0f, 0, 0, 0);
                sCamera.cullingMask = CameraLayerMask;
                sCamera.orthographic = orthographic;
                sCamera.orthographicSize = Size; 

                sCamera.nearClipPlane = 0.01f;
                sCamera.farClipPlane = Depth;
                sCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
                sCamera.depth = -10;
                sCamera.renderingPath = RenderingPath.Forward;
                sCamera.useOcclusionCulling = false;
                sCamera.hdr = false;
                // A camera supplies its target texture; an assigned shadowTexture replaces it. One
                // of the two must provide a texture before the settings below.
                sRenderTexture = sCamera.targetTexture;
            }

            if (shadowTexture)
            {
                sRenderTexture = shadowTexture;
            }

            // Clamp keeps the texture from repeating outside the projector's frustum.
            sRenderTexture.wrapMode = TextureWrapMode.Clamp;
            sRenderTexture.filterMode = FilterMode.Bilinear;
            sRenderTexture.anisoLevel = 0;
 
            sProjector = GetComponent<Projector>();

            sProjector.orthographic = orthographic;
            sProjector.orthographicSize = Size;
            sProjector.nearClipPlane = 0.01f;
            sProjector.farClipPlane = Depth;
            sProjector.aspectRatio = 1.0f;
            // Inverting the mask makes the projector draw only onto ProjectorLayerMask layers.
            sProjector.ignoreLayers = ~ProjectorLayerMask;

 
            sMaterial = sProjector.material;
 
			sMaterial.SetColor("_Color",ShadowColor);
            sMaterial.SetTexture("_MainTex", sRenderTexture);
        }
    }
 
}
