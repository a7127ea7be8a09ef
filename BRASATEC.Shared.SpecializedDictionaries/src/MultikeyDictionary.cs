namespace BRASATEC.Shared.SpecializedDictionaries
{
    /// <summary>
    /// The multi-key dictionary under the name the stored binary-format settings use; it is the
    /// SpecializedCollections MultiKeyDictionary.
    /// </summary>
    public class MultikeyDictionary<TKey, TValue> : SpecializedCollections.MultiKeyDictionary<TKey, TValue>
    {
        public MultikeyDictionary()
        {
        }

        public MultikeyDictionary(int keyLength) : base(keyLength)
        {
        }
    }
}
