' {{TCName}}: created by the Unite.NET test case wizard on {{TimeNow}}.
Imports System
Imports Cyrarel.Unite

Namespace {{TCNamespace}}
	''' <summary>
	''' Empty test case skeleton that stores the IContext set through ITest.Context and marks empty
	''' Init, Body and Cleanup methods as its steps.
	''' </summary>
	<TestCase()> _
	Public Class {{TCName}}
		Implements ITest

		Private m_Context As IContext

		Public WriteOnly Property Context() As IContext Implements ITest.Context
			Set(ByVal Value As IContext)
				m_Context = Value
			End Set
		End Property

		<InitStep()> _
		Public Sub Init()
		End Sub

		<BodyStep()> _
		Public Sub Body()
		End Sub

		<CleanupStep()> _
		Public Sub Cleanup()
		End Sub
	End Class
End Namespace
