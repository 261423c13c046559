/*
 * Holds the settings of one test step: the method it runs, an optional display name, an expected
 * exception type, an event pattern and an observe timeout. Only the last three can be changed
 * after construction; the two names are fixed by the constructor.
 */
using System;

namespace Cyrarel.Unite.Internal
{
    /// <summary>
    /// Describes one test step method. A null step name falls back to the method name.
    /// </summary>
    public struct TestStepInfo
    {
        private string          _methodName;
        private string          _testStepName;
        private Type            _expectedException;
        private string          _eventPattern;
        /// <summary>
        /// Starts as TimeSpan.Zero in both constructors; nothing in this struct substitutes another
        /// value.
        /// </summary>
        private TimeSpan        _observeTimeout;

        public string MethodName
        {
            get { return _methodName; }
        }
        public string TestStepName
        {
            get
            {
                // A null step name yields the method name, so this returns null only if the method
                // name is null too, as the one-argument constructor allows.
                if (null == _testStepName)
                    return _methodName;

                return _testStepName;
            }
        }
        public Type ExpectedException
        {
            get { return _expectedException; }
            set { _expectedException = value; }
        }
        public string EventPattern
        {
          get { return _eventPattern; }
          set { _eventPattern = value; }
        }

        public TimeSpan ObserveTimeout
        {
          get { return _observeTimeout; }
          set { _observeTimeout = value; }
        }

        /// <summary>
        /// Unlike the two-argument constructor, this one does not check methodName for null.
        /// </summary>
        public TestStepInfo(string methodName)
        {
            _methodName = methodName;
            _testStepName = null;
            _expectedException = null;
            _observeTimeout = TimeSpan.Zero;
            _eventPattern = null;
        }
        public TestStepInfo(string methodName, string testStepName)
        {
            // Rejecting null here means a step built this way always has a non-null TestStepName.
            if (null == methodName)
                throw new ArgumentNullException("methodName", "The method name cannot be null");

            _methodName = methodName;
            _testStepName = testStepName;
            _expectedException = null;
            _observeTimeout = TimeSpan.Zero;
            _eventPattern = null;
        }
    }
  }
