/*
 * Shapes movie.nfo for XmlSerializer: field order sets element order, and each [XmlElement] array
 * is written as repeated elements with no wrapper, so two studios give two studio elements.
 */
using System.Xml.Serialization;

namespace SaverXBMC
{
    /// <summary>
    /// XBMC movie.nfo
    /// </summary>
    public class movie
    {
        public string title;
        public string originaltitle;
        public string sorttitle;
        [XmlElement]
        public string[] country;
        [XmlElement]
        public string[] studio;
        public string mpaa;
        public decimal rating;
        /// <summary>
        /// A ushort holds runtimes up to 65535.
        /// </summary>
        public ushort runtime;
        public ushort year;
        public string plot;
        public string outline;
        [XmlElement]
        public movieActor[] actor;
        [XmlElement]
        public string[] director;
    }

    /// <summary>
    /// Actor of a movie.nfo
    /// </summary>
    public class movieActor
    {
        public string name;
        public string role;
        public string thumb;
    }
}
