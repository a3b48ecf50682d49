/*
 * Base for camera image effects. Start disables the component when image effects or the shader are
 * unsupported. The material is built lazily from the shader, hidden and unsaved, and destroyed on
 * disable. Unity's null check then treats it as null, so the getter rebuilds it.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent (typeof(Camera))]
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material m_Material;

	protected virtual void Start ()
	{
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}

		if (!shader  || !shader.isSupported)
			enabled = false;
	}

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
		if ( m_Material )
		{
			DestroyImmediate(m_Material);
		}
	}
}
