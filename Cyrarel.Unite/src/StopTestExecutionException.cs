/*
 * Serializable exception that unwinds a running test on a stop request; the protected constructor
 * supports deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Cyrarel.Unite
{	
	[Serializable]
	public	class StopTestExecutionException : Exception
	{
        public StopTestExecutionException()
        {
        }
        protected StopTestExecutionException (SerializationInfo info, StreamingContext ctx) : base (info, ctx)
        {
        }
    }
}
