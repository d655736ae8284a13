/*
 * Describes one cross-promotion ad: its kind, title, link, image URL, and integers for timing and
 * orientation.
 */
namespace ZALDATO{
	public class ZALDATOCrossAds {
		public enum ADS_TYPE{
			BANNER = 2,
			INTERESTITIAL = 4,
			ICON = 16,
			MOREGAME = 32,
		};

		public ADS_TYPE adsType;
		public string title;
		public string uri;
		public string imageUrl;
		public int skipTime;
		public int showTime;
		public int orientation;
	}
}
