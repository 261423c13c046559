' {{TCName}}: created by the Unite.NET test case wizard on {{TimeNow}}.
Imports System
Imports Cyrarel.Unite

Namespace {{TCNamespace}}
	''' <summary>
	''' Sample test case that reports through the IContext stored by Context. Init sets m_Text,
	''' which the body steps read, so it must run before them, and Cleanup clears it.
	''' </summary>
	<TestCase()> _
	Public Class {{TCName}}
		Implements ITest

		Private m_Context As IContext
		Private m_Text As String

		Public WriteOnly Property Context() As IContext Implements ITest.Context
			Set(ByVal Value As IContext)
				m_Context = Value
			End Set
		End Property

		<InitStep()> _
		Public Sub Init()
			m_Text = "Unite"
			m_Context.Trace("{{TCName}} initialized with '" & m_Text & "'", SrcLocation.GetSourceLocation(0))
		End Sub

		<BodyStep("Evaluate a value")> _
		Public Sub Evaluate()
			' m_Text is "Unite", so Length is 5 and the satisfied branch runs; the Error branch
			' would report a FailedEvaluation with the actual count.
			If m_Text.Length = 5 Then
				m_Context.EvaluationSatisfied("'Unite' has five characters", SrcLocation.GetSourceLocation(0))
			Else
				m_Context.Error(ErrorType.FailedEvaluation, "'Unite' has " & m_Text.Length & " characters", SrcLocation.GetSourceLocation(0))
			End If
		End Sub

		<BodyStep("Expect an exception"), ExpectedException(GetType(ArgumentOutOfRangeException))> _
		Public Sub Expect()
			' Start index 10 is past the length 5, so Substring throws the
			' ArgumentOutOfRangeException that this step declares as expected.
			m_Text.Substring(10)
		End Sub

		<BodyStep("Observe events"), EventPattern("[Started] && [Done] >= 1", 2000)> _
		Public Sub Observe()
			m_Context.FireEvent("Started")
			m_Context.FireEvent("Done")
		End Sub

		<CleanupStep()> _
		Public Sub Cleanup()
			m_Text = Nothing
		End Sub
	End Class
End Namespace
