using System.IO;
using System.Xml.Serialization;

namespace SaverXBMC
{
    /// <summary>
    /// Reads and writes the settings beside the add-in's assembly
    /// </summary>
    public static class ConfigurationManager
    {
        private static readonly string FileName = Path.Combine(Path.GetDirectoryName(typeof(ConfigurationManager).Assembly.Location), "ConfigurationAddIn.xml");

        /// <summary>
        /// Saved settings, or null when none are saved
        /// </summary>
        public static ConfigurationAddIn Deserialize()
        {
            if (!File.Exists(FileName))
            {
                return null;
            }

            using (var sr = new StreamReader(FileName))
            {
                return (ConfigurationAddIn)new XmlSerializer(typeof(ConfigurationAddIn)).Deserialize(sr);
            }
        }

        public static void Serialize(ConfigurationAddIn configurationAddIn)
        {
            using (var sw = new StreamWriter(FileName, false))
            {
                new XmlSerializer(typeof(ConfigurationAddIn)).Serialize(sw, configurationAddIn);
            }
        }
    }
}
