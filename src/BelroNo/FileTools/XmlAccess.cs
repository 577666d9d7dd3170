using System.Collections.Generic;
using System.Xml;

namespace BelroNo.FileTools
{
    /// <summary>
    /// Reads the appSettings of an XML configuration file ("[appname].dll.config").
    /// </summary>
    public class XmlAccess
    {
        /// <summary>
        /// The key/value pairs of the "add" elements under "configuration/appSettings".
        /// </summary>
        public Dictionary<string, string> Settings { get; private set; }

        /// <summary>
        /// Loads the file and reads its appSettings.
        /// </summary>
        /// <param name="path">Path of the XML configuration file.</param>
        public XmlAccess(string path)
        {
            this.Settings = new Dictionary<string, string>();
            XmlDocument document = new XmlDocument();
            document.Load(path);
            foreach (XmlElement add in document.SelectNodes("/configuration/appSettings/add")!)
            {
                this.Settings[add.GetAttribute("key")] = add.GetAttribute("value");
            }
        }
    }
}
