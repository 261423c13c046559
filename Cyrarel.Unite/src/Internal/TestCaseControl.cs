/*
 * Pauses and stops a running test through a ManualResetEvent used as a light: set is green
 * (running), reset is red (paused). The test thread calls CheckForBreakAndStop at its checkpoints,
 * while the controller calls Break, Continue, SetManualMode and Stop. In manual mode the light
 * turns red again after each Continue, so the test advances one checkpoint at a time.
 */
using System.Threading;

namespace Cyrarel.Unite.Internal
{
    public class TestCaseControl : IUniteTestCaseControl
    {
        protected bool                      _stop       = false;
        protected ManualResetEvent          redLight    = new ManualResetEvent(true);
        protected bool                      manualMode  = false;
        protected bool                      breakRequested = false;
        protected IUniteTestCaseEvent       testCaseEvent;
		protected EventMonitor				_eventMonitor;
		public bool StopTestExecution
		{
			get { return _stop; }
		}
        public IUniteTestCaseEvent TestCaseEvent 
        { 
            set { testCaseEvent = value; }
        }
		public TestCaseControl(EventMonitor eventMonitor)
		{
			_eventMonitor = eventMonitor;
		}
        public void CheckForBreakAndStop(out bool stop)
        {
            if (redLight.WaitOne(0, false))   // i.e. it's green
            {
                stop = _stop;
                return;
            }
            else
            {
                // The controller is told the test is paused before the thread blocks.
                testCaseEvent.OnBreak();                
            }
            breakRequested = false;
            redLight.WaitOne();               // i.e. it's red

            if (manualMode)
            {
                redLight.Reset();
            }

            stop = _stop;
            // The stop flag is cleared after it is reported on the paused path, but it stays set
            // when the light was already green.
            if (_stop)
            {
                _stop = false;
            }
        }
        public void Break()
        {
            if (!_stop)
            {
                breakRequested = true;
                redLight.Reset();
            }
        }
        public void Continue()
        {
                redLight.Set();
        }       
        public void SetManualMode(int bManual)
        {
            if (!_stop)
            {
	            if (bManual == 1)
	            {
	                manualMode = true;
	                redLight.Reset();
	            }
	            else
	            {
	                manualMode = false;
	                // Leaving manual mode keeps the light red if a Break is still pending, so the
	                // test still pauses at its next check.
	                if (!breakRequested)
	                {
	                    redLight.Set();
	                }
	            }
            }                    
        }
        /// <summary>
        /// Turns the light green so a blocked test returns and sees the stop, and stops the event
        /// monitor so an Observe wait ends too.
        /// </summary>
        public void Stop()
        {
            _stop       = true;
            manualMode  = false;
            redLight.Set();
			_eventMonitor.Stop();
        }
    }
}
