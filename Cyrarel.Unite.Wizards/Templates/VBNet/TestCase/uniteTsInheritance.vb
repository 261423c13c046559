' {{TCName}}: created by the Unite.NET test case wizard on {{TimeNow}}.
Imports System
Imports Cyrarel.Unite

Namespace {{TCNamespace}}
	<TestCase()> _
	Public Class {{TCName}}
		Inherits TestContext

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
