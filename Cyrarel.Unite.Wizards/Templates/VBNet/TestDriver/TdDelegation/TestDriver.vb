' {{TDName}}: created by the Unite.NET test driver wizard on {{TimeNow}}.
Imports System
Imports Cyrarel.Unite

Namespace {{TDNamespace}}
	' The test driver {{TDPrefix}}.{{TDName}}. Its test cases reach it through TestDriver.
	<TestDriver("{{TDPrefix}}.{{TDName}}")> _
	Public Class {{TDName}}
		Implements ITest

		Private m_Context As IContext

		Public WriteOnly Property Context() As IContext Implements ITest.Context
			Set(ByVal Value As IContext)
				m_Context = Value
			End Set
		End Property

		<InitStep()> _
		Public Sub Init()
			m_Context.Trace("{{TDName}} initialized", SrcLocation.GetSourceLocation(0))
		End Sub

		<CleanupStep()> _
		Public Sub Cleanup()
		End Sub
	End Class
End Namespace
