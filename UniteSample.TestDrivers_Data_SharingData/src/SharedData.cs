/*
 * A test driver keeps a first and last name, set by its init step and emptied by its cleanup step;
 * two test cases reach it through their TestDriver and each check one name.
 */
using System;
using Cyrarel.Unite;

namespace UniteSample.TestDrivers_Data_SharingData
{
	[TestDriver( "UniteSample.SharingTestDriverData" )]
	public class SharedDataTD : TestContext
	{
		protected string _firstName;
		protected string _lastName;

		public string FirstName
		{
			get { return _firstName; }
		}

		public string LastName
		{
			get { return _lastName; }
		}

		[InitStep]
		public void InitializeSharedData()
		{
			_firstName = "Jane";
			_lastName = "Roe";
		}

		[CleanupStep]
		public void UninitializeSharedData()
		{
			_firstName = String.Empty;
			_lastName = String.Empty;
		}
	}

	[TestCase]
	public class TestCase1 : TestContext
	{
		public SharedDataTD SharedData
		{
			// The cast throws InvalidCastException when TestDriver holds another type.
			get { return (SharedDataTD) TestDriver; }
		}

		[BodyStep]
		public void PerformTestOnSharedData()
		{
			// Matches only while the init step's value is in place; after cleanup FirstName is
			// empty.
			EvalEQ( SharedData.FirstName, "Jane", "FirstName='Jane'" );
		}
	}

	[TestCase]
	public class TestCase2 : TestContext
	{
		public SharedDataTD SharedData
		{
			get { return (SharedDataTD) TestDriver; }
		}

		[BodyStep]
		public void PerformTestOnSharedData()
		{
			EvalEQ( SharedData.LastName, "Roe", "LastName='Roe'" );
		}
	}
}
