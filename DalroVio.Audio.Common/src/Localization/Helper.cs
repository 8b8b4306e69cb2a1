/*
 * Resolves localized text for components: it builds a descriptor key, looks it up in the
 * localization source tied to the object, and, if nothing usable comes back, retries once with the
 * source of the object's parent. The source built from this assembly's name is created once and
 * exposed for other code to use.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common.Localization
{
    public static class Helper
    {
        private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, @"LocalizationTable");

        public static LocalizationSource LocalizationSource
        {
            get { return m_LocalizationSource; }
        }

        public static string GetLocalizedString<T>(object o, string objectName, string property)
        {
            // For example, objectName "Output" and property "Gain" give the key
            // "DESCRIPTOR_Output_Gain".
            string key = "DESCRIPTOR_{0}_{1}";
            key = string.Format(key, objectName, property);
            return GetLocalizedString<T>(o, key);
        }

        public static string GetLocalizedString<T>(object o, string key)
        {
            string query = LocalizationManager.GetResource<string>(LocalizationSource.GetFromObject(o), key);

            // A null result, or the text "#" followed by the key, counts as not found, and only
            // then is the parent's source tried.
            if ((query == null) || (query == ("#" + key)))
			{
                // The type checks run in this order and only the first match is used. T must match
                // the component's generic argument or those checks fall through. With no match,
                // the first lookup's result (null or "#key") is returned unchanged.
                if (o is StandardRemoteComponent<T> componentObject)
                {
                    query = LocalizationManager.GetResource<string>(LocalizationSource.GetFromObject(componentObject.Parent), key);
                }
                else if(o is StandardComponentWithCommandBase<T> remoteableComponentObject)
                {
                    query = LocalizationManager.GetResource<string>(LocalizationSource.GetFromObject(remoteableComponentObject.Parent), key);
                }
                else if(o is IComponentContainer componentContainer)
                {
                    query = LocalizationManager.GetResource<string>(LocalizationSource.GetFromObject(componentContainer.Parent), key);
                }
            }

            return query;
        }
    }
}
