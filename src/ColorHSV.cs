/*
 * Stores a colour as hue, saturation and value and converts to and from Unity's RGB Color, with s
 * and v from 0 to 1 and r, g, b read as 0 to 1.
 */
using UnityEngine;

/// <summary>
/// Hue is in degrees [0, 360). Hue is -1 and saturation 0 for black or grey. Alpha is set only
/// through setValues.
/// </summary>
public class ColorHSV {
	
	private float h,s,v,a;
	
	public void setValues (float h, float s, float v, float a)
	{
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = a;
	}
	
	/// <summary>
	/// Hue in degrees, saturation and value in percent, as randomColor passes them; alpha 1.
	/// </summary>
	public ColorHSV(float h, float s, float v)
	{
		setValues(h, s / 100f, v / 100f, 1f);
	}
	
	public ColorHSV(Color color)
	{
		float minColor = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float maxColor = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		
		float delta = maxColor - minColor;
		
		this.v = maxColor;
		
		// Black has no saturation or hue, so this returns early with v = 0.
		if (!Mathf.Approximately(maxColor, 0f))
		{
			this.s = delta / maxColor;
		}
		else
		{
			this.s = 0f;
			this.h = -1f;
			return;
		}
		
		if (Mathf.Approximately(minColor, maxColor))
		{
			this.v = maxColor;
			this.s = 0f;
			this.h = -1f;
			return;
		}
		
		// Hue in sixths of the circle: red max gives -1 to 1, green 1 to 3, blue 3 to 5; e.g. (1,
		// 0, 0.5) gives -0.5, then -30, wrapped to 330.
		if (color.r == maxColor)
		{
			this.h = (color.g - color.b) / delta;
		} 
		else if (color.g == maxColor)
		{
			this.h = 2f + (color.b - color.r) / delta;
		}
		else
		{
			this.h = 4f + (color.r - color.g) / delta;
		}
		
		this.h *= 60f;
		if (this.h < 0f)
		{
			this.h += 360f;
		}
	}
	
	public Color ToColor()
	{
		if (this.s == 0f)
		{
			return new Color(this.v, this.v, this.v, this.a);
		}
		
		// The sextant picks which channel holds v; e.g. h = 90, s = v = 1 gives sextant 1, offset
		// 0.5 and (0.5, 1, 0).
		float placement = this.h / 60f;
		int sextant = (int)Mathf.Floor(placement);
		
		float offset = placement - sextant;
		
		float off1 = this.v;
		float off2 = off1 * (1f - this.s);
		float off3 = off1 * (1f - this.s * offset);
		float off4 = off1 * (1f - this.s * (1f - offset));
		
		Color color = new Color(0f, 0f, 0f, this.a);
		
		switch (sextant)
		{
		case 0:
			color.r = off1;
			color.g = off4;
			color.b = off2;
			break;
		case 1:
			color.r = off3;
			color.g = off1;
			color.b = off2;
			break;
		case 2:
			color.r = off2;
			color.g = off1;
			color.b = off4;
			break;
		case 3:
			color.r = off2;
			color.g = off3;
			color.b = off1;
			break;
		case 4:
			color.r = off4;
			color.g = off2;
			color.b = off1;
			break;
		// Covers sextant 5, 300 to 360 degrees.
		default:
			color.r = off1;
			color.g = off2;
			color.b = off3;
			break;
		}
		
		return color;
	}
}
