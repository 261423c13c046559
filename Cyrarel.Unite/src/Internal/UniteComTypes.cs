/*
 * Declares the COM interfaces and numeric codes through which managed test code and a native test
 * controller call each other. With ComImport and InterfaceIsIUnknown, the runtime calls each
 * member through the vtable slot given by its place in the declaration. Members must therefore
 * keep their order and signatures, and each Guid must stay as declared. In an Init call the caller
 * passes its IUniteTestCaseEvent and IEvberaEvent sinks and gets an IUniteTestCaseControl back.
 * Reports then arrive as int codes: OnEvent carries TEnumEvberaTestBlockEvent values and OnError
 * carries TEnumTecsTestExecutionError values.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyrarel.Unite
{
	/// <summary>
	/// The controller's sink for a test block's reports: steps, traces, satisfied evaluations and
	/// events. Member order and IID must match the native definition.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A10")]
	public interface IEvberaEvent
	{
		/// <summary>
		/// EventType carries a TEnumEvberaTestBlockEvent value as a plain int, and Description
		/// crosses as a pointer to a null-terminated UTF-16 string.
		/// </summary>
		void OnEvent(int EventType, [MarshalAs(UnmanagedType.LPWStr)] string Description);
	}
}

namespace Cyrarel.Unite.Internal
{
	/// <summary>
	/// The controller's sink for errors and breaks. Setting AllowRetVal to 1 asks that execution
	/// stop.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A11")]
	public interface IUniteTestCaseEvent
	{
		/// <summary>
		/// AllowRetVal is passed by reference so that the sink can write its answer back to the
		/// caller. ErrorCode holds a TEnumTecsTestExecutionError value.
		/// </summary>
		void OnError(int ErrorCode, [MarshalAs(UnmanagedType.LPWStr)] string Description, ref int AllowRetVal);
		void OnBreak();
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A12")]
	public interface IUniteTestCase
	{
		void RunInit();
		void RunBody();
		void RunCleanup();
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A13")]
	public interface IUniteInitTestCase
	{
		/// <summary>
		/// The control interface comes back through the out parameter, so the caller gets it only
		/// from this call.
		/// </summary>
		void Init(IUniteTestCaseEvent TestController, Cyrarel.Unite.IEvberaEvent TestCaseContext, out IUniteTestCaseControl TestCaseControl);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A14")]
	public interface IUniteTestCaseProperty
	{
		/// <summary>
		/// The callee allocates the BSTR, and the interop marshaler converts it to a managed string
		/// and frees it.
		/// </summary>
		void GetTestCaseName([MarshalAs(UnmanagedType.BStr)] out string Name);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A15")]
	public interface IEvberaTypeName
	{
		void SetTypeName([MarshalAs(UnmanagedType.LPWStr)] string Name);
	}

	/// <summary>
	/// Break, continue, manual stepping and stop of a running test.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A16")]
	public interface IUniteTestCaseControl
	{
		void Break();
		void Continue();
		/// <summary>
		/// The flag is a 32-bit int, not a managed bool, whose default marshaling in COM interfaces
		/// is a 2-byte VARIANT_BOOL.
		/// </summary>
		void SetManualMode(int bManual);
		void Stop();
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A17")]
	public interface ITestDriverAdapter
	{
		/// <summary>
		/// The two Init overloads occupy separate vtable slots, and the property getter takes its
		/// own slot between them, so their order is part of the layout.
		/// </summary>
		void Init([MarshalAs(UnmanagedType.LPWStr)] string TestDriverID);
		void InitFromPath([MarshalAs(UnmanagedType.LPWStr)] string TestDriverPath);
		ITestDriverInfo TestDriverInfo { get; }
		void Init(uint ObserveTimeout, IUniteTestCaseEvent TestCaseEvent, Cyrarel.Unite.IEvberaEvent TestBlockEvent, out IUniteTestCaseControl TestCaseControl);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A18")]
	public interface IUniteTestDriverProperty
	{
		void GetProgID([MarshalAs(UnmanagedType.BStr)] out string ProgId);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A19")]
	public interface IUniteTerminate
	{
		void Terminate();
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A1A")]
	public interface ITestDriverInfo
	{
		/// <summary>
		/// Members without MarshalAs use the COM defaults: BSTR strings and a SAFEARRAY of BSTR,
		/// unlike the explicit LPWStr parameters above.
		/// </summary>
		string[] TestCaseNames { get; }
		string TestDriverClass { get; }
		string TestDriverID { get; }
		bool TestCaseExists(string TestCaseName);
		/// <summary>
		/// The names are returned as a COM IEnumString enumerator.
		/// </summary>
		UCOMIEnumString TestCaseNameCollection { get; }
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5B0F7E2A-3C61-4D0B-9A57-0E5C1D2B7A1B")]
	public interface ITestDriverRegistry
	{
		void Load();
		string Resolve(string TestDriverId);
		void AddTestDriver(string TestDriverID, string AssemblyPath);
		void RemoveTestDriver(string TestDriverID);
	}

	/// <summary>
	/// Event codes of IEvberaEvent.OnEvent.
	/// </summary>
	public enum TEnumEvberaTestBlockEvent
	{
		/// <summary>
		/// These cross the interface as bare ints, so the numbers must stay as they are; only the
		/// names are free to change.
		/// </summary>
		etc_te_TESTBLOCK_TEST_STEP = 1,
		etc_te_TESTBLOCK_TEST_TRACE = 2,
		etc_te_TESTBLOCK_TEST_EVALUATION_SATISFIED = 3,
		etc_te_TESTBLOCK_EVENT_OCCURRED = 4,
		etc_te_TESTBLOCK_EVENT_PATTERN_MATCHED = 5
	}

	/// <summary>
	/// Error codes of IUniteTestCaseEvent.OnError.
	/// </summary>
	public enum TEnumTecsTestExecutionError
	{
		/// <summary>
		/// The codes are grouped by hundreds: 1xx for execution, 2xx for evaluation and 3xx for
		/// event expressions.
		/// </summary>
		etc_te_TESTEXECUTION_ERR_INTERNAL = 100,
		etc_te_TESTEXECUTION_ERR_UNCAUGHT_EXCEPTION = 101,
		etc_te_TESTEXECUTION_ERR_PROPERTY_ERROR = 102,
		etc_te_EVALUATION_ERR_FAILED = 200,
		etc_te_EVALUATION_ERR_OBSERVE_TIMEOUT = 201,
		etc_te_EVALUATION_ERR_UNEXPECTED_EVENT = 202,
		etc_te_EVENTEXPR_ERR_SYNTAX_ERROR = 300
	}

	/// <summary>
	/// HRESULTs that the adapter's exceptions carry to the controller.
	/// </summary>
	public enum TEnumUniteHRDef
	{
		/// <summary>
		/// These values exceed int.MaxValue as unsigned literals, so unchecked casts turn them into
		/// the negative int HRESULTs whose high bit marks failure. 0x8004 is the interface-specific
		/// facility.
		/// </summary>
		UNITE_E_NOLICENSE = unchecked((int)0x80040301),
		UNITE_E_TESTDRIVER_ERROR = unchecked((int)0x80040302),
		UNITE_E_TD_NOTFOUND = unchecked((int)0x80040303),
		UNITE_E_ZERO_LENGTH_STR = unchecked((int)0x80040304),
		etc_te_TD_TEST_DRIVER_NOT_FOUND = unchecked((int)0x80040311),
		etc_te_TD_TEST_CASE_DOESNT_EXIST = unchecked((int)0x80040312),
		etc_te_EVALUATION_ERR_NO_STEP = unchecked((int)0x80040313)
	}
}
