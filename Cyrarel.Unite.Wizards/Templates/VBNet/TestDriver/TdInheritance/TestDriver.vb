' {{TDName}}: created by the Unite.NET test driver wizard on {{TimeNow}}.
Imports System
Imports Cyrarel.Unite

Namespace {{TDNamespace}}
	' The test driver {{TDPrefix}}.{{TDName}}. Its test cases reach it through TestDriver.
	<TestDriver("{{TDPrefix}}.{{TDName}}")> _
	Public Class {{TDName}}
		Inherits TestContext

		<InitStep()> _
		Public Sub Init()
			Trace("{{TDName}} initialized")
		End Sub

		<CleanupStep()> _
		Public Sub Cleanup()
		End Sub
	End Class
End Namespace
