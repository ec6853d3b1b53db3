using UnityEngine;

/// <summary>
/// Converts colours to and from hue, saturation and value; hue in degrees [0, 360), saturation and
/// value in [0, 1].
/// </summary>
public static class ColorHue
{
	public static void ColorToHSV(Color color, out float h, out float s, out float v)
	{
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float delta = max - min;

		v = max;
		s = max > 0f ? delta / max : 0f;
		h = 0f;

		if (delta <= 0f)
			return;

		if (max == color.r)
			h = (color.g - color.b) / delta;
		else if (max == color.g)
			h = 2f + (color.b - color.r) / delta;
		else
			h = 4f + (color.r - color.g) / delta;

		h = Helper.IncrementHue(h * 60f, 0f);
	}

	public static Color ColorFromHSV(float h, float s, float v, float a)
	{
		// Six sectors of 60 degrees, each between two of the primary and secondary colours.
		h = Helper.IncrementHue(h, 0f) / 60f;
		int sector = (int)h;
		float f = h - sector;
		float p = v * (1f - s);
		float q = v * (1f - s * f);
		float t = v * (1f - s * (1f - f));

		switch (sector)
		{
			case 0:  return new Color(v, t, p, a);
			case 1:  return new Color(q, v, p, a);
			case 2:  return new Color(p, v, t, a);
			case 3:  return new Color(p, q, v, a);
			case 4:  return new Color(t, p, v, a);
		}

		return new Color(v, p, q, a);
	}
}
