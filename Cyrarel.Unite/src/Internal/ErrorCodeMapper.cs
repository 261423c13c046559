/*
 * Translates the library's ErrorType values into the integer TEnumTecsTestExecutionError codes the
 * test controller receives, through a table filled once in the constructor. A shared instance is
 * created on the first read of Instance and is used by TestAdapter when it reports errors.
 */
namespace Cyrarel.Unite.Internal
{
    public class ErrorCodeMapper
    {
        private static ErrorCodeMapper _instance;
        public static ErrorCodeMapper Instance
        {
            get
            {
                // Built on the first read and returned from then on.
                if(_instance == null)
                    {
                        _instance = new ErrorCodeMapper();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Keys are ErrorType values; values are the boxed int codes.
        /// </summary>
        private System.Collections.Hashtable _dotNetToCppErrorCodes = new System.Collections.Hashtable();

        public ErrorCodeMapper()
        {
            _dotNetToCppErrorCodes[ErrorType.InternalError]
                 = (int)TEnumTecsTestExecutionError.etc_te_TESTEXECUTION_ERR_INTERNAL;
            _dotNetToCppErrorCodes[ErrorType.FailedEvaluation]
                 = (int)TEnumTecsTestExecutionError.etc_te_EVALUATION_ERR_FAILED;
            _dotNetToCppErrorCodes[ErrorType.UncaughtException]
                 = (int)TEnumTecsTestExecutionError.etc_te_TESTEXECUTION_ERR_UNCAUGHT_EXCEPTION;
            _dotNetToCppErrorCodes[ErrorType.PropertyError]
                 = (int)TEnumTecsTestExecutionError.etc_te_TESTEXECUTION_ERR_PROPERTY_ERROR;
            _dotNetToCppErrorCodes[ErrorType.ObserveTimeout]
                 = (int)TEnumTecsTestExecutionError.etc_te_EVALUATION_ERR_OBSERVE_TIMEOUT;
            _dotNetToCppErrorCodes[ErrorType.UnexpectedEvent]
                 = (int)TEnumTecsTestExecutionError.etc_te_EVALUATION_ERR_UNEXPECTED_EVENT;
            _dotNetToCppErrorCodes[ErrorType.EventPatternSyntaxError]
                 = (int)TEnumTecsTestExecutionError.etc_te_EVENTEXPR_ERR_SYNTAX_ERROR;
        }
        public int GetUniteCppErrorCode(ErrorType UniteDotNetErrorCode)
        {
            // -1 is returned for any ErrorType that has no entry in the table.
            int errorCode = -1;
            if(_dotNetToCppErrorCodes.ContainsKey(UniteDotNetErrorCode))
            {
                errorCode = (int)_dotNetToCppErrorCodes[UniteDotNetErrorCode];
            }
            return errorCode;
        }
    }
}
