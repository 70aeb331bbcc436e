// The game's own class, missing from the first commit, written from its callers: checks of the names and texts that
// users type (name entry, deck names, messages, passwords) and the text of talk scenes.
using System;
using System.Collections.Generic;
using UniRx;
using WeldaNex;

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

	/// <summary>Checks a typed name against the NG word list held (LoadNGWords) and hands the result and the name to the
	/// callback at once.</summary>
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

	/// <summary>The version of the NG word list held (0: none yet).</summary>
	public static int NGWordVersion { get; private set; }

	private static string[] _ngWords = new string[0];

	/// <summary>Fetches the NG word list (ngword/nGWord) and holds it.</summary>
	internal static IObservable<API_ngword_nGWord.result> LoadNGWords()
	{
		return SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_ngword_nGWord.result>(new Dictionary<string, string>())
			.Do(list => SetNGWords(list.version, list.listNGword));
	}

	/// <summary>Holds the NG word list that ngword/nGWord gave (its words separated by commas or line breaks).</summary>
	private static void SetNGWords(int version, string list)
	{
		NGWordVersion = version;
		_ngWords = (list ?? string.Empty).Split(new[] { ',', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>The text cut to maxLength characters, each NG word in it masked with "*".</summary>
	public static string CheckNGWord(string text, int maxLength)
	{
		if (text == null)
		{
			return string.Empty;
		}
		foreach (string word in _ngWords)
		{
			text = text.Replace(word, new string('*', word.Length));
		}
		return text.Length > maxLength ? text.Substring(0, maxLength) : text;
	}

	/// <summary>Talk text as NGUI labels show it; NGUI reads the [rrggbb]...[-] codes of the text itself.</summary>
	public static string ReplaceBBCode(string text)
	{
		return text ?? string.Empty;
	}
}
