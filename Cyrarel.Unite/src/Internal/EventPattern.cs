/*
 * Contract for an event pattern: whether it is satisfied, how each event affects it, and which
 * events remain expected.
 */
using System;

namespace Cyrarel.Unite.Internal
{
    public abstract class EventPattern : MarshalByRefObject
    {
        public abstract string OriginalPattern { get; }
        public abstract bool Satisfied { get; }
        public abstract EvaluationStatus EventOccurred(EventType eventType);
        public abstract void Delete();
        public abstract string ExpectedEvents();
    }
}
