/*
 * Each frame, in edit mode too, tiles the material once per 32 world units.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileBackground : MonoBehaviour
{
	[SerializeField] private Material material;

	private void Update()
	{
		material.mainTextureScale = new Vector2(transform.lossyScale.x/32f, transform.lossyScale.y/32f);
	}
}
