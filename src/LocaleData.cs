/*
 * Holds one localisation entry: a lookup key and the UI text shown for it.
 */
namespace LauncherBase
{
	public class LocaleData
	{
		private string key;
		private string strUI;

		public LocaleData()
		{}

		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		public string StrUI
		{
			get
			{
				return strUI;
			}
			set
			{
				strUI = value;
			}
		}
	}
}
