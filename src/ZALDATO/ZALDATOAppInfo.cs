/*
 * A plain data record of app, campaign and device fields; adId and publisherAppId are nullable, so
 * they can hold no value at all.
 */
using System;

namespace ZALDATO{
	public class ZALDATOAppInfo{
		public Nullable<int> adId;
		public Nullable<int> publisherAppId;
		public string utmCampaign;
		public string utmSource;
		public string phone;
		public string imei;
		public string model;
		public string manufacturer;
		public string sdk;
		public string appVersion;
		public string utmMedium;
	}
}
