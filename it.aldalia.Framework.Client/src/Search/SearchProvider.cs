/*
 * Singleton loader that reads SearchDescription entries from configuration files through the
 * ConfigFileLoader base class. The constructor sets the file extension and prefix and then calls
 * Load, so the first access to Instance performs the loading. InitializeSerializer supplies the
 * XmlSerializer that Load relies on, built for SearchDescription arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using it.aldalia.Framework.Commons.Configuration;
using System.Xml.Serialization;

using it.aldalia.Framework.Commons.Search;


namespace it.aldalia.Framework.Client.Search
{
    public class SearchProvider : ConfigFileLoader<SearchDescription>
    {

        private static SearchProvider _instance;
        private static string configFileName = "searchconf.xml";

        public static SearchProvider Instance
        {
            get
            {
                // Creation is lazy and has no locking, so the constructor, and with it Load, runs
                // on first access.
                if (_instance == null)
                {
                    _instance = new SearchProvider();

                }
                return _instance;
            }
        }

        public static string ConfigFileName
        {
            get { return SearchProvider.configFileName; }
            set { SearchProvider.configFileName = value; }
        }

        protected override XmlSerializer InitializeSerializer()
        {

            // Only the enum types among the shared entities are kept; the XmlSerializer needs
            // extra types like these declared up front to serialize them.
            List<Type> extraElements =
                new List<Type>(Array.FindAll<Type>(CommonDataConfigSection.Instance.EntitiesShared,
                               delegate(Type entity) { return entity.IsEnum; }));

            // FilterOperator and List<string> are added to the enums as further known types.
            extraElements.Add(typeof(FilterOperator));
            extraElements.Add(typeof(List<string>));

            XmlSerializer result =
                new XmlSerializer(typeof(SearchDescription[]),
                              extraElements.ToArray());

            return result;
        }


        public SearchProvider()
        {
            // Extension and prefix are set before Load, which runs right after.
            ConfigFileExtension = "gsd";
            ConfigFilePrefix = "searchconf";
            Load();
        }
    }
}
