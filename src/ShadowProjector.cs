/*
 * Makes a projected shadow of objects on the Player layer. At Start it adds an orthographic camera
 * that renders only that layer, through a replacement shader, into a screen-sized render texture.
 * That texture becomes the projector material's _ShadowTex, and the projector is set to ignore the
 * Player layer. Each LateUpdate copies the camera's aspect, size and clip planes onto the
 * projector so both cover the same volume, and OnDestroy releases the texture.
 */
using UnityEngine;

public class ShadowProjector : MonoBehaviour  {
	private Projector _projector;
	private Camera _lightCamera;
    private RenderTexture _shadowTex;

	public Shader shadowReplaceShader;

    void Start()
    {
        _projector = this.GetComponent<Projector>();
        if (_lightCamera == null)
        {
          _lightCamera = this.gameObject.AddComponent<Camera>();
          _lightCamera.orthographic = true;
          _lightCamera.cullingMask = LayerMask.GetMask("Player");
          _lightCamera.clearFlags = CameraClearFlags.Color;
          _lightCamera.backgroundColor = new Color(0, 0, 0, 0);
          // A negative near plane lets the orthographic camera also capture geometry up to 5 units
          // behind it.
          _lightCamera.nearClipPlane = -5;
          _lightCamera.farClipPlane = 5;

          _shadowTex = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
          _shadowTex.filterMode = FilterMode.Bilinear;
          _lightCamera.targetTexture = _shadowTex;

          _lightCamera.SetReplacementShader(shadowReplaceShader, "RenderType");

          _projector.material.SetTexture("_ShadowTex", _shadowTex);

          _projector.ignoreLayers = LayerMask.GetMask("Player");
        }
    }

    void LateUpdate()
    {
        _projector.aspectRatio = _lightCamera.aspect;
        _projector.orthographicSize = _lightCamera.orthographicSize;
        _projector.nearClipPlane = _lightCamera.nearClipPlane;
        _projector.farClipPlane = _lightCamera.farClipPlane;
    }

    void OnDestroy()
    {
        if (_shadowTex != null)
        {
            Destroy(_shadowTex);
        }
    }
}
