/*
 * Application exception carrying a TEnumUniteHRDef code as its HResult, serializable so it can
 * cross domain boundaries.
 */
using System;

namespace Cyrarel.Unite.Internal {
    [Serializable()]
    public class UniteException : System.ApplicationException {
        public UniteException(TEnumUniteHRDef HResult, string msg)	: base(msg) {
            // Storing the code in HResult lets UniteHR read it back after serialization.
            base.HResult = (int)HResult;
        }

        protected UniteException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx)
            : base (info, ctx) {}

        public TEnumUniteHRDef UniteHR {
            get { return (TEnumUniteHRDef)base.HResult; }
        }
    }
}
