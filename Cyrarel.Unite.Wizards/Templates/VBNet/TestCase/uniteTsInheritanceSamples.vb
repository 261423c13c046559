' {{TCName}}: created by the Unite.NET test case wizard on {{TimeNow}}.
Imports System
Imports Cyrarel.Unite

Namespace {{TCNamespace}}
	''' <summary>
	''' Sample test case built on TestContext that calls its Trace, EvalEQ and FireEvent directly
	''' instead of through a stored context; Init sets m_Text for the body steps.
	''' </summary>
	<TestCase()> _
	Public Class {{TCName}}
		Inherits TestContext

		Private m_Text As String

		<InitStep()> _
		Public Sub Init()
			m_Text = "Unite"
			Trace("{0} initialized with '{1}'", "{{TCName}}", m_Text)
		End Sub

		<BodyStep("Evaluate a value")> _
		Public Sub Evaluate()
			EvalEQ(m_Text.Length, 5, "'Unite' has five characters")
		End Sub

		<BodyStep("Expect an exception"), ExpectedException(GetType(ArgumentOutOfRangeException))> _
		Public Sub Expect()
			' Index 10 is past the end of the 5-character text, so this throws.
			m_Text.Substring(10)
		End Sub

		<BodyStep("Observe events"), EventPattern("[Started] && [Done] >= 1", 2000)> _
		Public Sub Observe()
			FireEvent("Started")
			FireEvent("Done")
		End Sub

		<CleanupStep()> _
		Public Sub Cleanup()
			m_Text = Nothing
		End Sub
	End Class
End Namespace
