/*
 * Typed list of TestStepInfo over CollectionBase; the indexer casts each stored item back.
 */
using System.Collections;

namespace Cyrarel.Unite.Internal
{
    public class TestStepInfoCollection : CollectionBase
    {
        public TestStepInfo this[int index]
        {
            get { return (TestStepInfo)this.List[index]; }
        }
        public void Add(TestStepInfo testStepInfo)
        {
            this.List.Add(testStepInfo);            
        }
    }
}
