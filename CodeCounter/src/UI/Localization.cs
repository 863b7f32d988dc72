using System;
using System.Collections;
using System.IO;
using System.Xml;
namespace CodeCounter.UI
{
    /// <summary>
    /// Interface texts of one language, loaded from "&lt;Language&gt;.xml" beside the executable:
    /// each child element of the root is one text, its name the key.
    /// </summary>
    public sealed class Localization
    {
        private static string language = null;
        private static Hashtable strings = new Hashtable();

        private Localization()
        {
        }

        /// <summary>
        /// Loads the texts of Language; set Language first.
        /// </summary>
        public static void Init()
        {
            Hashtable hashTable = new Hashtable();
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, language + ".xml"));
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    hashTable[node.Name] = node.InnerText;
                }
            }
            strings = hashTable;
        }

        public static string GetString(string name)
        {
            return strings[name] as string;
        }

        public static string Language
        {
            get { return language; }
            set { language = value; }
        }
    }
}
