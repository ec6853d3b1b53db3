using UnityEngine;

/// <summary>
/// A pooled background tile; Game colours each one as it places it.
/// </summary>
public class Background : MonoBehaviour
{
	public Game game;

	/// <summary>
	/// Takes the hue wrapped into [0, 360), keeping the material's saturation and value.
	/// </summary>
	public void Configure(float hue)
	{
		Material material = GetComponent<MeshRenderer>().material;

		float h = 0;
		float s = 0;
		float v = 0;
		ColorHue.ColorToHSV(material.color, out h, out s, out v);

		h = Helper.IncrementHue(hue, 0f);
		material.color = ColorHue.ColorFromHSV(h, s, v, 1f);
	}
}
