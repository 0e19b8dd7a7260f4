using System.Globalization;
using System.Text;
using UnityEngine;

public static class StringPlus
{
	// A text as analytics paths take it: lower case, no accents, no cedilla, dashes for spaces.
	public static string ClearSpecialLetters(this string text)
	{
		if (string.IsNullOrEmpty(text))
			return string.Empty;

		StringBuilder clean = new StringBuilder();
		foreach (char c in text.Normalize(NormalizationForm.FormD))
		{
			if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
				clean.Append(c);
		}
		return clean.ToString().Normalize(NormalizationForm.FormC).Trim().ToLowerInvariant().Replace(' ', '-');
	}

	// "RRGGBBAA" (or "RRGGBB", or with a '#') to a colour; ToHex undoes it.
	public static Color ToColor(this string hex)
	{
		hex = hex.TrimStart('#');
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
		byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static string ToHex(this Color color)
	{
		return Channel(color.r) + Channel(color.g) + Channel(color.b) + Channel(color.a);
	}

	private static string Channel(float value)
	{
		return ((byte)Mathf.RoundToInt(Mathf.Clamp01(value) * 255f)).ToString("X2");
	}
}
