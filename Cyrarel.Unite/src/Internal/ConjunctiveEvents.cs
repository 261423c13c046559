/*
 * Turns an event pattern string into an "all of these" condition and tracks it as events arrive. A
 * grammar table parses the text, and this object then walks the parse tree as its visitor. Each
 * relational term becomes either a required count or an allowed event type. Each incoming event
 * counts down a matching required term, which is dropped at zero. The pattern is satisfied once no
 * required term is left. Delete empties both lists, while OriginalPattern keeps the text.
 */
using System;
using System.Collections;
using System.Text;
using Cyrarel.Unite.Internal.EventPatternParser;

namespace Cyrarel.Unite.Internal
{
    public class ConjunctiveEvents : EventPattern, IGoldVisitor
    {   
        private string   _originalPattern = "";
        public override string OriginalPattern
        {
            get { return _originalPattern; }
        }
        /// <summary>
        /// Terms still needing occurrences; each entry is a RelationalEventExpression that is
        /// removed once its count reaches zero.
        /// </summary>
        ArrayList _requiredEvents = new ArrayList();
        /// <summary>
        /// EventType entries that may occur without being unused: terms written with a count of
        /// zero, plus &gt;= terms already met.
        /// </summary>
        ArrayList _allowedEvents = new ArrayList();
        public override bool Satisfied
        {
            // True as soon as no required term is left, including a pattern whose terms all have
            // count zero.
            get { return 0 == _requiredEvents.Count; }
        }
        public ConjunctiveEvents(string eventPattern)
        {
		    _originalPattern = "";

			ParseEventPattern(eventPattern);
           //save the original eventPattern for communication with the Test Controller
            _originalPattern = eventPattern;
        }

        private void ParseEventPattern(string eventPattern)
        {
            Parser p = new Parser("Cyrarel.Unite.EventPatternParser.EventPatternLanguage.cgt");

            p.ParseFromString(eventPattern);
            Reduction r = p.CurrentReduction;

            // Visiting the root reduction starts the walk; Visit recurses through ChildrenAccept,
            // so every term in the tree reaches Load.
            r.Accept(this);
        }

        #region IGoldVisitor Members

        /// <summary>
        /// Token 0 is the bracketed event type literal and token 2 the count. E.g. "[Start] &gt;=
        /// 2" gives "[Start]", GreaterEqual and "2".
        /// </summary>
        public void Visit(Reduction r)
        {
            string eventType = string.Empty;
            RelationalOperator oprForm = RelationalOperator.Equal;
            string occurrences = "1";

            // The relational rules are "type = n", "type >= n" and a bare "type"; a bare type
            // means exactly 1. Other rules only recurse into their children.
            switch (r.ParentRule.TableIndex)
            {
                case (int)Rules.RULE_RELEXP_EVENTTYPELITERAL_EQ_INTNUMBER:
                    eventType =  (string)((Token)r.Tokens[0]).Data;
                    oprForm = RelationalOperator.Equal;
                    occurrences = (string)((Token)r.Tokens[2]).Data;                    
                    break;
                case (int)Rules.RULE_RELEXP_EVENTTYPELITERAL_GTEQ_INTNUMBER:
                    eventType = (string)((Token)r.Tokens[0]).Data;
                    oprForm = RelationalOperator.GreaterEqual;
                    occurrences = (string)((Token)r.Tokens[2]).Data;                    
                    break;
                case (int)Rules.RULE_RELEXP_EVENTTYPELITERAL:
                    eventType = (string)((Token)r.Tokens[0]).Data;
                    oprForm = RelationalOperator.Equal;
                    break;
                default:
                    break;
            }

            // Only the three relational rules set eventType, so other reductions load nothing.
            // E.g. a bare "[Start]" becomes "Start" and is loaded with Equal and 1.
            if (string.Empty != eventType)
            {
                //remove the enclosing square brackets from the event type
                eventType = eventType.Substring(1, eventType.Length - 2);
                this.Load(new EventType(eventType), oprForm, int.Parse(occurrences));
            }

            r.ChildrenAccept(this);
        }

        #endregion

        private void Load(EventType eventType, RelationalOperator relOp, int occurrence)
        {
            // A count of zero, e.g. "[Idle] = 0", makes the type allowed without requiring it;
            // only positive counts become required terms.
            if(occurrence > 0)
            {
                _requiredEvents.Add(new RelationalEventExpression(eventType, relOp, occurrence));
            }
            else //allowed event
            {
                _allowedEvents.Add(eventType);
            }
        }
        public override EvaluationStatus EventOccurred(EventType eventType)
        {
            RelationalEventExpression requiredEvent = null;
            EventType allowedEvent = null;
            EvaluationStatus result;
            // The loop stops at the first required term whose type equals the event by EventType's
            // name comparison.
            for(int i = 0; i < _requiredEvents.Count && null == requiredEvent; i++)
            {
                if( (((RelationalEventExpression)_requiredEvents[i]).EventType) == eventType)
                    requiredEvent = (RelationalEventExpression)_requiredEvents[i];
            }

            if(null != requiredEvent)
            {
                // Trace for "[A] = 2": the first [A] leaves 1, and the pattern is not yet
                // satisfied. The second [A] reaches 0 and removes the term. A third [A] finds no
                // term and is reported as not used.
                requiredEvent.RequestedOccurrences--;
                
                if(0 == requiredEvent.RequestedOccurrences)
                {
                    switch(requiredEvent.RelationalOperator)
                    {
                        case RelationalOperator.Equal:
                            _requiredEvents.Remove(requiredEvent);
                            break;
                        // A met >= term moves to the allowed list, so further occurrences of that
                        // type are still accepted instead of reported as unused.
                        case RelationalOperator.GreaterEqual:
                            _allowedEvents.Add(eventType);
                            _requiredEvents.Remove(requiredEvent);
                            break;
                        default:
                            throw new Exception("Invalid Relational Operator");
                    }
                }
                if(0 == _requiredEvents.Count)
                {
                    result = EvaluationStatus.PatternSatisfied;       
                }
                else
                {
                    result = EvaluationStatus.PatternNotYetSatisfied;
                }
            }
            else // search the list of allowedEvents
            {
                // Allowed events change no count; they only report whether the pattern is already
                // satisfied.
                for (int i = 0; i < _allowedEvents.Count && null == allowedEvent; i++)
                {
                    if((EventType)_allowedEvents[i] == eventType)
                        allowedEvent = (EventType)_allowedEvents[i];
                }
                if(null != allowedEvent)
                {
                    if (0 == _requiredEvents.Count)
                    {
                        result = EvaluationStatus.PatternSatisfied;
                    }
                    else
                    {
                        result = EvaluationStatus.PatternNotYetSatisfied;
                    }
                }
                else
                {
                    result = EvaluationStatus.EventNotUsed;
                }
            }
            return result;
        }
        public override void Delete()
        {
			_allowedEvents.Clear();
			_requiredEvents.Clear();
        }
        /// <summary>
        /// Lists the still-open required types, e.g. "[A], [B]". The ", " put before the first item
        /// is stripped, and an empty string means nothing is missing.
        /// </summary>
        public override string ExpectedEvents()
        {
            StringBuilder sb = new StringBuilder();
            foreach(RelationalEventExpression expression in _requiredEvents)
            {
                sb.Append(", " + expression.EventType.ToString());
            }
            if (sb.Length > 0)
            {
                sb.Remove(0, 2);
            }
            return sb.ToString();
        }
    }
}
