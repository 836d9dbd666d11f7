/*
 * Base for camera post-processing effects. Start disables the component without image-effect
 * support or a usable shader. The material property lazily builds one hidden, unsaved Material
 * from the shader, and OnDisable destroys it.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[RequireComponent(typeof (Camera))]
	[AddComponentMenu("")]
	public class ImageEffectBase : MonoBehaviour
	{
		/// 著色器为实施效果的后期处理效果.shader（图像效果）
		public Shader shader;

		/// 私有材质引用，用于呈现效果的着色器.
		private Material m_Material;

		// 由继承的效果调用函数
		protected virtual void Start()
		{
			//检查该平台是否支持
			if (!SystemInfo.supportsImageEffects)
			{
				enabled = false;
				return;
			}

			// 检查资源不丢失
			if (shader == null || !shader.isSupported)
			{
				enabled = false;
			}
		}
		//  创建一个材料资料的需要从着色的着色器，并简单地分配着色器实例.
		protected Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material(shader);
					m_Material.hideFlags = HideFlags.HideAndDontSave;
				}
				return m_Material;
			}
		}


		protected virtual void OnDisable()
		{
			if (m_Material)
			{
				// A destroyed Material compares equal to null, so the next access to material
				// rebuilds it.
				DestroyImmediate(m_Material);
			}
		}
	}
}
