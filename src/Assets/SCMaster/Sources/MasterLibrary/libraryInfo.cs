/*
 * Holds one library entry's get division, number and servant data, and adds an extension method
 * that builds an entry from a library list API record.
 */
using WeldaNex;

public class LibraryInfo {
	public UIPageOther_Library.GET_DIV GetDiv {
		get;
		private set;
	}
	
	public int LibNumber {
		get; private set;
	}
	
	public ParsedData_ServantUniq ServantData {
		get; private set;
	}
	
	public LibraryInfo(UIPageOther_Library.GET_DIV getDiv, int libNumber, ParsedData_ServantUniq servantData) {
		GetDiv = getDiv;
		LibNumber = libNumber;
		ServantData = servantData;
	}
}

public static class LibraryInfoMapper {
	/// <summary>
	/// GET_DIV is cast straight to the enum, and servant data is null when the record has no
	/// charaInfo.
	/// </summary>
	public static LibraryInfo ToLibraryInfo(this API_library_getList.LibInfo source, SAResourceLoadHelper loader = null) {
		LibraryInfo sinfo = new LibraryInfo(
				(UIPageOther_Library.GET_DIV)source.GET_DIV,
				source.LIBRARY_NUMBER,
				(source.charaInfo != null) ? new ParsedData_ServantUniq(source.charaInfo) : null
			);
		
		return sinfo;
	}
}
