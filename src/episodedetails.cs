using System.Xml.Serialization;

namespace SaverXBMC
{
    /// <summary>
    /// XBMC episode nfo
    /// </summary>
    public class episodedetails
    {
        [XmlElement]
        public episodedetailsActor[] actor;
        [XmlElement]
        public string[] director;
        public ushort episode;
        public string plot;
        public decimal rating;
        public ushort season;
        public string title;
    }

    /// <summary>
    /// Actor of an episode nfo
    /// </summary>
    public class episodedetailsActor
    {
        public string name;
    }
}
