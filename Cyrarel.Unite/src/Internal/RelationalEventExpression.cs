/*
 * Holds one required term of a pattern: event type, operator and remaining count.
 * ConjunctiveEvents lowers RequestedOccurrences on each matching event and drops the term at zero,
 * so the count always means how many are still needed.
 */
using System;

namespace Cyrarel.Unite.Internal
{
    public class RelationalEventExpression : MarshalByRefObject
    {   
        private EventType _eventType;
        private RelationalOperator _operator;
        private int _requestedOccurrences;
        public EventType EventType
        {
            get { return _eventType; }
        }
        public int RequestedOccurrences
        {
            set { _requestedOccurrences = value; }
            get { return _requestedOccurrences; }
        }
        public RelationalOperator RelationalOperator
        {
            get { return _operator; }
        }
        public RelationalEventExpression(EventType eventType,RelationalOperator relOp, int occurrences)
        {
            _eventType = eventType;
            _operator = relOp;
            _requestedOccurrences = occurrences;
        }
    }
}
