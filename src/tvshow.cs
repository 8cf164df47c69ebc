/*
 * Shapes tvshow.nfo for XmlSerializer, with elements in field order and each array written as
 * repeated bare elements.
 */
using System.Xml.Serialization;

namespace SaverXBMC
{
    /// <summary>
    /// XBMC tvshow.nfo
    /// </summary>
    public class tvshow
    {
        [XmlElement]
        public tvshowActor[] actor;
        [XmlElement]
        public string[] director;
        [XmlElement]
        public string[] genre;
        public string id;
        public string plot;
        public string outline;
        public decimal rating;
        /// <summary>
        /// Here runtime is text and year an int, unlike the ushort numbers of the movie nfo.
        /// </summary>
        public string runtime;
        [XmlElement]
        public string[] studio;
        public string title;
        public int year;
    }

    /// <summary>
    /// Actor of a tvshow.nfo
    /// </summary>
    public class tvshowActor
    {
        public string name;
        public string role;
        public string thumb;
    }
}
