using System;
using System.Collections.Generic;

[Serializable]
public class BMGlyph
{
	public int index;
	public int x;
	public int y;
	public int width;
	public int height;
	public int offsetX;
	public int offsetY;
	public int advance;
	public int channel;
	/// <summary>
	/// Flat list of pairs: even indices hold a previous character, and the odd index after each
	/// holds its kerning amount.
	/// </summary>
	public List<int> kerning;

	/// <summary>
	/// Convenience function that returns the kerning of the specified character.
	/// </summary>

	public int GetKerning (int previousChar)
	{
		// A previousChar of 0 means there is no preceding character, so no kerning applies.
		if (kerning != null && previousChar != 0)
		{
			for (int i = 0, imax = kerning.Count; i < imax; i += 2)
				if (kerning[i] == previousChar)
					return kerning[i + 1];
		}
		return 0;
	}

	/// <summary>
	/// A convenience function that adds kerning value to the bitmap font.
	/// </summary>

	public void SetKerning (int previousChar, int amount)
	{
		if (kerning == null) kerning = new List<int>();

		for (int i = 0; i < kerning.Count; i += 2)
		{
			if (kerning[i] == previousChar)
			{
				kerning[i + 1] = amount;
				return;
			}
		}

		// A new pair is appended as two entries, which keeps the even/odd pairing intact.
		kerning.Add(previousChar);
		kerning.Add(amount);
	}

	/// <summary>
	/// Adjust the glyph's values by specified amounts.
	/// </summary>

	public void Trim (int xMin, int yMin, int xMax, int yMax)
	{
		// The far edges are taken before the left/top trim moves x and y. For example, x=2,
		// width=10, xMin=4, xMax=10 gives x=4, width=6 and offsetX+2.
		int x1 = x + width;
		int y1 = y + height;

		if (x < xMin)
		{
			int shrinkage = xMin - x;
			x += shrinkage;
			width -= shrinkage;
			offsetX += shrinkage;
		}

		if (y < yMin)
		{
			int shrinkage = yMin - y;
			y += shrinkage;
			height -= shrinkage;
			offsetY += shrinkage;
		}

		if (x1 > xMax) width  -= (x1 - xMax);
		if (y1 > yMax) height -= (y1 - yMax);
	}
}
