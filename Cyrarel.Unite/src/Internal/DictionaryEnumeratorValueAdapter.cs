using System.Collections;
namespace Cyrarel.Unite.Internal
{
    // this class wraps the dictionary enumerator so that the value parameter
    // is returned instead if a DictionaryEntry.
    public class DictionaryEnumeratorValueAdapter : IEnumerable, IEnumerator
    {
        
        /// <summary>
        /// Holds the enumerator taken once in the constructor; GetEnumerator hands out this adapter,
        /// which reads the same position.
        /// </summary>
        private IEnumerator _dictEnum;

        public DictionaryEnumeratorValueAdapter(object collection)
        {
            IEnumerable enumerable = (IEnumerable) collection;
            _dictEnum = enumerable.GetEnumerator();
        }

        #region IEnumerable methods
        public IEnumerator GetEnumerator()
        {
            return this;
        }
        #endregion
        public bool MoveNext()
        {
            return _dictEnum.MoveNext();
        }
        /// <summary>
        /// Each element is assumed to be a DictionaryEntry; this cast throws InvalidCastException
        /// when the wrapped collection yields anything else.
        /// </summary>
        public object Current
        {
            get
            {
                DictionaryEntry entry = (DictionaryEntry) _dictEnum.Current;
                return entry.Value;
            }
        }
        public void Reset()
        {
            _dictEnum.Reset();
        }
    }
}
