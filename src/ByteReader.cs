using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Text;

/// <summary>
/// Class used to read bytes from the specified buffer or file.
/// Binary file is assumed to be in big-endian format.
/// </summary>

public class ByteReader
{
	byte[] mBuffer;
	int mOffset = 0;

	public ByteReader(byte[] bytes) { mBuffer = bytes; }
	public ByteReader(TextAsset asset) { mBuffer = asset.bytes; }

	public static ByteReader Open (string path)
	{
		FileStream fs = File.OpenRead(path);

		if (fs != null)
		{
			// Seeking to the end gives the file length used to size the buffer; the stream must be
			// rewound before reading.
			fs.Seek(0, SeekOrigin.End);
			byte[] buffer = new byte[fs.Position];

			fs.Seek(0, SeekOrigin.Begin);
			fs.Read(buffer, 0, buffer.Length);
			fs.Close();
			return new ByteReader(buffer);
		}
		return null;
	}

	public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }

	/// <summary>
	/// Read a single line from the buffer.
	/// </summary>

	static string ReadLine (byte[] buffer, int start, int count) { return Encoding.UTF8.GetString(buffer, start, count); }
	public string ReadLine () { return ReadLine(true); }

	/// <summary>
	/// Read a single line from the buffer.
	/// </summary>

	public string ReadLine (bool skipEmptyLines)
	{
		int max = mBuffer.Length;

		// Skip empty characters
		if (skipEmptyLines) while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;

		// Find the first non-empty character
		int end = mOffset;

		if (end < max)
		{
			for (; end < max; ++end)
			{
				int ch = mBuffer[end];
				if (ch == '\n' || ch == '\r') break;
			}

			string line = ReadLine(mBuffer, mOffset, end - mOffset);
			// Steps over only the one '\r' or '\n' that ended the line; with CRLF the '\n' stays
			// for the next call.
			mOffset = end + 1;
			return line;
		}
		// Once the buffer is used up, canRead turns false and null is returned.
		mOffset = max;
		return null;
	}

	/// <summary>
	/// Assume that the entire file is a collection of key = value pairs.
	/// </summary>

	public Dictionary<string, string> ReadDictionary ()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		char[] separator = new char[] { '=' };

		while (canRead)
		{
			string line = ReadLine();
			if (line == null) break;
			if (line.StartsWith("//")) continue;
			// Splits on the first '=' only, so values may contain '='. Lines with no '=', or with
			// an empty key or value, are ignored.
			var split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);
			if (split.Length == 2)
			{
				string key = split[0].Trim();
				// A literal backslash-n becomes a real newline. A later duplicate key overwrites
				// the earlier one.
				string val = split[1].Trim().Replace("\\n", "\n");
				dict[key] = val;
			}
		}
		return dict;
	}
}
