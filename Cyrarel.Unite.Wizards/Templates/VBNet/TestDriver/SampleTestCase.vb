' SampleTestCase: created by the Unite.NET test driver wizard on {{TimeNow}}.
Imports System
Imports Cyrarel.Unite

Namespace {{TDNamespace}}
	''' <summary>
	''' Sample test case that casts the inherited TestDriver to {{TDName}} in Init and then checks
	''' the driver's runtime type name.
	''' </summary>
	<TestCase()> _
	Public Class SampleTestCase
		Inherits TestContext

		Private m_Driver As {{TDName}}

		<InitStep()> _
		Public Sub Init()
			' CType throws InvalidCastException if TestDriver holds another type.
			m_Driver = CType(TestDriver, {{TDName}})
		End Sub

		<BodyStep("Evaluate a value")> _
		Public Sub Evaluate()
			EvalEQ(m_Driver.GetType().Name, "{{TDName}}", "The test driver is {{TDName}}")
		End Sub

		<CleanupStep()> _
		Public Sub Cleanup()
			m_Driver = Nothing
		End Sub
	End Class
End Namespace
