/// <summary>
/// GameManager05/06 の画面表示まわり
/// </summary>
namespace Game.UI
{
	public static class TimeExtention
	{
		/// <summary> 秒を "分:秒"（00:00）の文字列にする </summary>
		public static string CountToMinutesTime( this double seconds )
		{
			int total = (int)seconds;
			return string.Format( "{0:00}:{1:00}", total / 60, total % 60 );
		}
	}
}
