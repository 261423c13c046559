using System;
using System.Runtime.CompilerServices;

namespace Cyrarel.Unite
{
	/// <summary>
	/// Base class of test drivers and test cases. Reports evaluations, traces and events through
	/// the context that the harness sets before the Init block, naming the test's own source line.
	/// </summary>
	public class TestContext : MarshalByRefObject, ITest
	{
		private IContext m_Context;

		public IContext Context
		{
			get { return m_Context; }
			set { m_Context = value; }
		}

		/// <summary>
		/// The test driver object, whose data the test cases share.
		/// </summary>
		public object TestDriver
		{
			get { return m_Context.RemoteTestDriver.TestDriver; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EvalEQ(string actual, string expected)
		{
			Eval(actual == expected, null, "'" + actual + "'", "'" + expected + "'", SrcLocation.GetSourceLocation(1));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EvalEQ(string actual, string expected, string description)
		{
			Eval(actual == expected, description, "'" + actual + "'", "'" + expected + "'", SrcLocation.GetSourceLocation(1));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EvalEQ(int actual, int expected)
		{
			Eval(actual == expected, null, actual.ToString(), expected.ToString(), SrcLocation.GetSourceLocation(1));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EvalEQ(int actual, int expected, string description)
		{
			Eval(actual == expected, description, actual.ToString(), expected.ToString(), SrcLocation.GetSourceLocation(1));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Trace(string text)
		{
			m_Context.Trace(text, SrcLocation.GetSourceLocation(1));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Trace(string format, params object[] args)
		{
			m_Context.Trace(String.Format(format, args), SrcLocation.GetSourceLocation(1));
		}

		public void FireEvent(string eventType)
		{
			m_Context.FireEvent(eventType);
		}

		/// <summary>
		/// A failed evaluation names both values; without a description the values stand for it.
		/// </summary>
		private void Eval(bool satisfied, string description, string actual, string expected, SrcLocation location)
		{
			if (description == null)
			{
				description = actual + " == " + expected;
			}
			if (satisfied)
			{
				m_Context.EvaluationSatisfied(description, location);
			}
			else
			{
				m_Context.Error(ErrorType.FailedEvaluation, description + ": actual " + actual + ", expected " + expected, location);
			}
		}
	}
}
