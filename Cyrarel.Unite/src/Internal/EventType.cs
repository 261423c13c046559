/*
 * Identifies an event by name. Construction strips one leading "[" and one trailing "]", and
 * ToString adds both back, so "[Start]" and "Start" are equal and both print "[Start]". Equality,
 * Equals and GetHashCode all use the stored name, and the == operator treats two nulls as equal.
 * Empty, "[" and "]" are rejected.
 */
using System;

namespace Cyrarel.Unite.Internal
{
	[Serializable]
    public class EventType
    {
        private string _type;
        public EventType(string type)
        {
            _type = TrimBrackets(type);
        }
        private string TrimBrackets(string type)
        {
            if(0 == type.Length  || "[" == type || "]" == type)
                throw new Exception("Invalid event type");

            // Only one bracket is taken from each end, e.g. "[[A]]" becomes "[A]".
            if('[' == type[0])
                type = type.Substring(1, type.Length - 1);
            if(']' == type[type.Length - 1])
                type = type.Substring(0, type.Length - 1);

            return type;
        }

        public override string ToString() { return "[" + _type + "]"; }
        public override bool Equals(object obj)
        {
            return (obj.GetType() == typeof(EventType)) && (this == (EventType)obj);

        }
        public static bool operator == (EventType lhs, EventType rhs)
        {
			if ((object)lhs == null && (object)rhs == null)
				return true;
			if ((object)lhs != null && (object)rhs != null)
            {
                return lhs._type == rhs._type;
            }
            else
            {
                return false;
            }
        }
        public static bool operator != (EventType lhs, EventType rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return _type.GetHashCode();
        }
    }
}
