// The game's own class, missing from the first commit, written from its callers: checks of the names and texts that
// users type (name entry, deck names, messages, passwords) and the text of talk scenes.
using System;

public static class StringManager
{
	public enum CHECK_RESULT
	{
		NONE,
		/// <summary>Some pages test for OK where the others test for NONE: both mean the text passed.</summary>
		OK = NONE,
		NO_INPUT_ERROR,
		WHITE_SPACE_ERROR,
		CONTAIN_NGWORD_ERROR,
	}

	/// <summary>Checks a typed name and hands the result and the name to the callback.</summary>
	public static void checkNameString(string name, Action<CHECK_RESULT, string> callback)
	{
		CHECK_RESULT result = CHECK_RESULT.NONE;
		if (string.IsNullOrEmpty(name))
		{
			result = CHECK_RESULT.NO_INPUT_ERROR;
		}
		else if (name.Trim().Length == 0 || name.Trim('\u3000', ' ', '\t', '\r', '\n').Length == 0)
		{
			result = CHECK_RESULT.WHITE_SPACE_ERROR;
		}
		else if (CheckNGWord(name, int.MaxValue) != name)
		{
			result = CHECK_RESULT.CONTAIN_NGWORD_ERROR;
		}
		callback(result, name);
	}

	/// <summary>The text cut to maxLength characters. No file of the game loads an NG word list
	/// (API_ngword_nGWord is not among AppWWWManager's APIs), so no word is masked.</summary>
	public static string CheckNGWord(string text, int maxLength)
	{
		if (text == null)
		{
			return string.Empty;
		}
		return text.Length > maxLength ? text.Substring(0, maxLength) : text;
	}

	/// <summary>Talk text as NGUI labels show it; NGUI reads the [rrggbb]...[-] codes of the text itself.</summary>
	public static string ReplaceBBCode(string text)
	{
		return text ?? string.Empty;
	}
}
