using System;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Globalization
{
    /**
	 * Base class for deriving localization keys sets.
	 * 
	 * Deriving this class may be beneficial as you will be able to take advantage of the "intellisense" feature,
	 * as an example here's a ready to use text key class:
	 * 
	 * public class Keys : BaseTextKeys
	 * {
	 * 		// Localization text keys
	 *		public static readonly TextKey TK_NOME_CANALE = getKey("TK_NOME_CANALE", LocalizationSource.AutomationDb);
	 * }
	 * 
	 * Now the BaseTextKeys.getkKey() method is protected, but that does not matter, as you should be calling
	 * the getKey() method from within this class and not from your Keys class.
	 *
	 * To sum up, deriving from BaseTextKeys and using its methods within the sublass shall provide you
	 * with additional sugar provided by intellisense that will suggest you key names, that's it.
	 *
	 * @category BaseTextKeys class
	 */
    public abstract class BaseTextKeys
    {

        /**
		 * This class must be derived by at least one class, indeed this contructor throws an exception.
		 * @category BaseTextKeys class
		 */
        protected BaseTextKeys()
        {
            // Any derived type that calls this constructor throws, so key classes are only ever
            // used through their static members.
            throw new InvalidOperationException("This class should never be initialized, this is not static only because extending it will provide some " +
                                                "useful suggestions with the intellisense.");
        }

        /**
		 * Provides with an unique instance of TextKey, probably you should not bother with this method unless
		 * you are implementing a derived class.
		 *
		 * The keys are shared across the instance of the application, indeed they are kept in a global register.
		 * This method does not implement a pooling pattern, but its behaviour is similar to such a pattern.
		 * In fact, each time this method gets called, if no key with the given name was ever requested before,
		 * it will create a new key.
		 * 
 		 * By supplying further arguments to this method, the existing key instance may be updated to reflect the
		 * information you supply. This to achieve more flexibility when using multiple foreign languages in a 
		 * single project.
		 *
		 * @category BaseTextKeys class
		 */
        static protected TextKey GetKey(string keyName, LocalizationSource localizationSource)
        {
            // Combines the key name and location to compute a "unique" identifier, this avoids
			// confusion when two keys with the same name are assigned to different localization
			// sources
            string compoundKey = keyName + localizationSource.GetHashCode();

            // The lock-free read handles keys that already exist. The second lookup under the
            // upgradeable lock stops two threads from both adding the same key.
            if (m_textKeys.TryGetValue(compoundKey, out TextKey key))
            {
                return key;
            }

            using (var l = m_textKeys.Lock.CreateUpgradeableReadToken())
            {
                l.Acquire();

                if (m_textKeys.TryGetValue(compoundKey, out key))
                {
                    return key;
                }

				key = new TextKey(keyName, localizationSource);

                // Add is called while holding only the upgradeable read token. Whether the
                // dictionary upgrades this to a write lock is up to ThreadSafeDictionary.
                m_textKeys.Add(compoundKey, key);
                return key;
            }
        }

        /**
		 * Gets the proper ordinal number localization key according to the Garsalin conventions,
		 * this method performs the localizatoin key semantics in a smarter way since you are
		 * providing a context to this localization key.
		 * E.G. GetOrdinalNumberKey(1, false, source) -> NUMBER_1_ordinal
		 *
		 * @category BaseTextKeys class
		 */
        public static TextKey GetOrdinalNumberKey(int number, bool numeric, LocalizationSource localizationSource)
        {
            // For example, number 3 with numeric true gives "NUMBER_3_ordinal_numeric". Negative
            // numbers keep their minus sign, as in "NUMBER_-1_ordinal".
            string localizationKey = "NUMBER_" + number + "_ordinal";

            if (numeric)
            {
                localizationKey += "_numeric";
            }

            return GetKey(localizationKey, localizationSource);
        }

        // Private static variable used to store registered keys
        static readonly DalroVio.Collections.Threading.ThreadSafeDictionary<string, TextKey> m_textKeys = new DalroVio.Collections.Threading.ThreadSafeDictionary<string, TextKey>();
    }
}
