// Stand-in for MiniJSON (the old single-file version, global static class): jsonDecode parses JSON text into
// Hashtable (objects), ArrayList (arrays), string, double, bool or null; text that is not JSON gives null.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Parses JSON by recursive descent: jsonDecode reads one value and skips trailing whitespace, and
/// returns null if any text remains or any step throws FormatException, so the text "null" and bad
/// input both give null. Objects become Hashtable (a repeated key keeps its last value), arrays
/// become ArrayList, and numbers become double, parsed with the invariant culture. In strings an
/// escape it does not know keeps its character.
/// </summary>
public static class MiniJSON
{
	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		int index = 0;
		try
		{
			object value = ParseValue(json, ref index);
			SkipSpace(json, ref index);
			return index == json.Length ? value : null;
		}
		catch (FormatException)
		{
			return null;
		}
	}

	static object ParseValue(string json, ref int index)
	{
		SkipSpace(json, ref index);
		if (index >= json.Length) throw new FormatException("JSON ends early");
		char c = json[index];
		if (c == '{') return ParseObject(json, ref index);
		if (c == '[') return ParseArray(json, ref index);
		if (c == '"') return ParseString(json, ref index);
		if (c == '-' || char.IsDigit(c)) return ParseNumber(json, ref index);
		if (Word(json, ref index, "true")) return true;
		if (Word(json, ref index, "false")) return false;
		if (Word(json, ref index, "null")) return null;
		throw new FormatException("unexpected '" + c + "' at " + index);
	}

	static Hashtable ParseObject(string json, ref int index)
	{
		var table = new Hashtable();
		index++;
		if (Next(json, ref index) == '}') { index++; return table; }
		while (true)
		{
			if (Next(json, ref index) != '"') throw new FormatException("a key is not a string at " + index);
			string key = ParseString(json, ref index);
			if (Next(json, ref index) != ':') throw new FormatException("':' missing at " + index);
			index++;
			table[key] = ParseValue(json, ref index);
			char c = Next(json, ref index);
			index++;
			if (c == '}') return table;
			if (c != ',') throw new FormatException("',' or '}' missing at " + index);
		}
	}

	static ArrayList ParseArray(string json, ref int index)
	{
		var list = new ArrayList();
		index++;
		if (Next(json, ref index) == ']') { index++; return list; }
		while (true)
		{
			list.Add(ParseValue(json, ref index));
			char c = Next(json, ref index);
			index++;
			if (c == ']') return list;
			if (c != ',') throw new FormatException("',' or ']' missing at " + index);
		}
	}

	static string ParseString(string json, ref int index)
	{
		var s = new StringBuilder();
		index++;
		while (true)
		{
			if (index >= json.Length) throw new FormatException("string not closed");
			char c = json[index++];
			if (c == '"') return s.ToString();
			if (c != '\\') { s.Append(c); continue; }
			if (index >= json.Length) throw new FormatException("string not closed");
			char e = json[index++];
			switch (e)
			{
				case 'b': s.Append('\b'); break;
				case 'f': s.Append('\f'); break;
				case 'n': s.Append('\n'); break;
				case 'r': s.Append('\r'); break;
				case 't': s.Append('\t'); break;
				case 'u':
					int code;
					if (index + 4 > json.Length || !int.TryParse(json.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
					{
						throw new FormatException("bad \\u escape at " + index);
					}
					s.Append((char)code);
					index += 4;
					break;
				default: s.Append(e); break;
			}
		}
	}

	static double ParseNumber(string json, ref int index)
	{
		int start = index;
		while (index < json.Length && "+-0123456789.eE".IndexOf(json[index]) >= 0) index++;
		double value;
		if (!double.TryParse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			throw new FormatException("bad number at " + start);
		}
		return value;
	}

	static bool Word(string json, ref int index, string word)
	{
		if (string.CompareOrdinal(json, index, word, 0, word.Length) != 0) return false;
		index += word.Length;
		return true;
	}

	static char Next(string json, ref int index)
	{
		SkipSpace(json, ref index);
		if (index >= json.Length) throw new FormatException("JSON ends early");
		return json[index];
	}

	static void SkipSpace(string json, ref int index)
	{
		while (index < json.Length && char.IsWhiteSpace(json[index])) index++;
	}
}
