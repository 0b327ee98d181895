/*
 * Plain data holders with public fields: one counts processed and total items, the other bundles
 * the text and flags of a search.
 */
namespace Pelreza.SpeedTrace.TraceProcessing.Common
{
	public class ProgressUpdateInfo
	{
		public uint lastUpdate;
		public uint processedItems;
		public uint TotalItems;
	}

	public class SearchEventArgs
	{
		public bool _caseSensitive;
		public bool _dataSearch;

		public string _searchstring;
		public bool _matchWholeWorldSearch;
		public bool _useAutoFSL = true;

		public SearchEventArgs()
		{

		}

		/// <summary>
		/// The checkBoxUseWholeWorld argument fills _matchWholeWorldSearch; the parameterless
		/// constructor leaves _useAutoFSL true and the other flags false.
		/// </summary>
		public SearchEventArgs(string searchstring, bool caseSensitive, bool checkBoxUseWholeWorld, bool useAutoFSL, bool dataSearch)
		{
			this._searchstring = searchstring;
			this._caseSensitive = caseSensitive;
			this._useAutoFSL = useAutoFSL;
			this._matchWholeWorldSearch = checkBoxUseWholeWorld;
			this._dataSearch = dataSearch;
		}
	}
}
