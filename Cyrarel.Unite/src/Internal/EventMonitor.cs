/*
 * Coordinates one thread waiting for an event pattern with the threads that report events and stop
 * requests. Observe checks the pattern under the lock. If the pattern is not yet satisfied, the
 * monitor enters Observe and waits outside the lock on an auto-reset signal. EventOccurred sets
 * that signal once the pattern is satisfied, and Stop or an error answered with a stop also set
 * it. After waking or timing out, the waiter reports a match or a timeout, clears the pattern and
 * returns to Idle. LoadEventPattern has to run before the other pattern-using calls.
 */
using System;
using System.Threading;
namespace Cyrarel.Unite.Internal
{
    public class EventMonitor : MarshalByRefObject
    {
        
        /// <summary>
        /// Used by the parameterless Observe; it stays zero until DefaultObserveTimeout is set, so
        /// such a wait would end at once.
        /// </summary>
        private TimeSpan _defaultTimeout;
        private EventPattern _eventPattern;
        private TestAdapter _context;
        public TimeSpan DefaultObserveTimeout
        {
            set { _defaultTimeout = value; }
        }
        private EventMonitorState _state = EventMonitorState.Idle;

        /// <summary>
        /// Auto-reset, so each Set releases one wait and the signal clears when that wait returns.
        /// </summary>
        private AutoResetEvent _endObserveEvent = new AutoResetEvent(false);
        private enum EventMonitorState
          {
              Idle,
              Observe,
              Stop
          }
          
        public EventMonitor(TestAdapter context)
        {
            _context = context;
        }
        public void LoadEventPattern(string eventPattern)
        {
			lock (this)
			{  
				_eventPattern = null;
				_eventPattern = new ConjunctiveEvents(eventPattern);
			}
        }
        public void Observe()
        {
            Observe(_defaultTimeout);
        }
        public void Observe(TimeSpan timeout)
        {
            // The wait happens after the lock is left so that EventOccurred and Stop can take the
            // lock and signal.
            bool waitForEventPattern = false;
            lock (this)
            {
                switch(_state)
                {
                case EventMonitorState.Idle:
                    if(!_eventPattern.Satisfied)
                    {
                        _state = EventMonitorState.Observe;
                        waitForEventPattern = true;
                    }
                    else
                    {
                        // A pattern already satisfied when Observe starts, e.g. one whose terms
                        // all have count zero, is reported at once and nothing waits.
                        _context.EventPatternMatched(_eventPattern.OriginalPattern);
                        _eventPattern.Delete();
                    }
                    break;
                case EventMonitorState.Observe:
                    throw new Exception("Internal Error. Observe method called while in observe state");
                // A stop that came while idle becomes the exception on the next Observe, and the
                // monitor is left Idle for later use.
                case EventMonitorState.Stop:
                    _state = EventMonitorState.Idle;
                    _eventPattern.Delete();
                    throw new StopTestExecutionException();
                default:
                    throw new Exception("Invalid observe state");
                }
            }
            if(waitForEventPattern)
                    WaitForEventPattern(timeout);
        }
        private void WaitForEventPattern(TimeSpan timeout)
        {
            bool timeoutOccurred=false;
            bool stopRequested=false;
            bool fatalErrorOccurred = false;
            timeoutOccurred = !_endObserveEvent.WaitOne(timeout, true);
            string missingEventTypes;
            
            lock(this)
            {
                // The state here is Observe, or Stop if a stop arrived during the wait.
                if(EventMonitorState.Idle != _state)
                {
                    missingEventTypes = _eventPattern.ExpectedEvents();
                    _eventPattern.Delete();
                    if (EventMonitorState.Stop == _state)
                        {
                            stopRequested = true;
                        }
                    // The state goes back to Idle before the controller callbacks, so if Error
                    // throws StopTestExecutionException the monitor can still be used.
                    _state = EventMonitorState.Idle;
                    // A timeout is reported even when a stop was also requested, and the stop
                    // exception is thrown afterwards.
                    if(timeoutOccurred)
                        {
                            _context.Error(ErrorType.ObserveTimeout, "Missing Event Types: " + missingEventTypes, null);
                        }
                        else if(!stopRequested)
                        {
                            // OriginalPattern still holds the text after Delete, since Delete only
                            // clears the term lists.
                            _context.EventPatternMatched(_eventPattern.OriginalPattern);
                        }
                    if(stopRequested || fatalErrorOccurred)
                        throw new StopTestExecutionException();
                }
                else
                    {
                        throw new Exception("Internal Error. WaitForEventPattern method called while not in idle state");
                    }
            }      
        }
        public void EventOccurred(EventType eventType, bool releaseObserveThread)
        {
            EvaluationStatus status;
			lock(this)
			{
				status = this._eventPattern.EventOccurred(eventType);
                switch(status)
				{
				case EvaluationStatus.EventNotUsed:
					OnError(ErrorType.UnexpectedEvent, eventType.ToString());
					break;
				case EvaluationStatus.PatternSatisfied:
                    _context.EventOccurred(eventType);
                    // Signalling only while observing keeps the auto-reset signal from staying set
                    // after an idle match, which would end the next wait at once.
                    if(releaseObserveThread && EventMonitorState.Observe == _state)
                        _endObserveEvent.Set();
                    break;
                case EvaluationStatus.PatternNotYetSatisfied:
                    _context.EventOccurred(eventType);
                    break;
                }
			}
        }
        /// <summary>
        /// Runs while EventOccurred holds the lock, and the nested lock is re-entered by the same
        /// thread. If the controller answers with a stop, the monitor switches to Stop and wakes an
        /// observing thread. That thread then throws the stop, not the reporting thread.
        /// </summary>
        private void OnError(ErrorType errorType, string description)
        {
            try
            {
                _context.Error(errorType, description, null);
            }
            catch (StopTestExecutionException)
            {
                lock (this)
                {
                    switch(_state)
                    {
                        case EventMonitorState.Idle:
                            _state = EventMonitorState.Stop;
                            break;
                        case EventMonitorState.Observe:
                            _state = EventMonitorState.Stop;
                            _endObserveEvent.Set();
                            break;
                        case EventMonitorState.Stop:
                            break;
                        default:
                            throw new Exception("Invalid EventMonitor state");
                    }
                }
            }
        }
        /// <summary>
        /// Runs under the lock, so a wait that is ending or starting sees the stop.
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                EventMonitorState previousState = _state;
                _state = EventMonitorState.Stop;
                if(EventMonitorState.Observe == previousState)
                    _endObserveEvent.Set();
            }
        }
        public void DeleteEventPattern()
        {
			lock(this)
			{
				_eventPattern.Delete();
			}
        }
    }
}
