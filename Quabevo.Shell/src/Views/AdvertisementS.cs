/*
 * Data classes for advertisements and their display history. The JsonProperty attributes map the
 * upstream field names, such as REC_ID and ADS_PIC_URL, onto the Ad* properties. AdvertisementS
 * holds a list of ads. HisAdvertisementS holds a version string and a list of HisAdvertisement
 * entries, and each entry adds a DisplayTimes counter to an ad. HisAdvertisement.Copy turns an
 * Advertisement into such a history entry.
 */
using System;
using System.Collections.Generic;

namespace Quabevo.Shell.Views
{
    [Serializable]
    public class AdvertisementS //广告类
    {
        public AdvertisementS()
        {
            // The list is created here, so a new instance starts with an empty list rather than
            // null.
            AdvertisementList = new List<Advertisement>();
        }

        public IList<Advertisement> AdvertisementList { get; set; }
    }

    [Serializable]
    public class Advertisement //广告类
    {
        public Advertisement()
        {
        }

        [Newtonsoft.Json.JsonProperty("REC_ID")]
        public string AdId { get; set; }

        [Newtonsoft.Json.JsonProperty("ADS_TYPE")]
        public string AdType { get; set; }

        [Newtonsoft.Json.JsonProperty("TITLE")]
        public string AdTitle { get; set; }

        [Newtonsoft.Json.JsonProperty("ADS_CONTEXT")]
        public string AdSummary { get; set; }

        [Newtonsoft.Json.JsonProperty("ADS_LINK_URL")]
        public string AdUrl { get; set; }

        [Newtonsoft.Json.JsonProperty("ADS_PIC_URL")]
        public string AdImgUrl { get; set; }
    }

    [Serializable]
    public class HisAdvertisementS //曾经广告类
    {
        public HisAdvertisementS()
        {
            AdvertisementList = new List<HisAdvertisement>();
        }

        /// <summary>
        /// This version string belongs to the history as a whole, not to any single ad.
        /// </summary>
        public string AdVersion { get; set; }

        public IList<HisAdvertisement> AdvertisementList { get; set; }
    }

    [Serializable]
    public class HisAdvertisement : Advertisement//曾经的广告类
    {
        /// <summary>
        /// PopUpWinView sets this to 3 when the user clicks the ad's image. Matching the history
        /// entry is done by AdImgUrl.
        /// </summary>
        public int DisplayTimes { get; set; }

        /// <summary>
        /// Copies the six ad fields and leaves DisplayTimes at its default of 0. A null oldAd
        /// throws a NullReferenceException when its first property is read.
        /// </summary>
        public static HisAdvertisement Copy(Advertisement oldAd)
        {
            return new HisAdvertisement()
            {
                AdId = oldAd.AdId,
                AdImgUrl = oldAd.AdImgUrl,
                AdSummary = oldAd.AdSummary,
                AdTitle = oldAd.AdTitle,
                AdType = oldAd.AdType,
                AdUrl = oldAd.AdUrl
            };
        }
    }
}
