namespace LateReader
{
	using org.hs.ui;
	using System.Diagnostics;
	#if CF_VERSION_20
	#endif

	using StedySoft.SenseSDK.DrawingCE;

	using org.hs.ui.json;

	public partial class DictionaryHelper
	{
		public static void lookupWord(string word)
		{
			string slovoedPath = FindSlovoEdPath();
			ClipboardSupport.SetClipboardText(word);

		    using (Process.Start(slovoedPath,"res")) { }
		}
	}
}
