using System;
using System.Reflection;
using CYNEZA.Common.Utils;
using CYNEZA.Olap;
using Xunit;

namespace CYNEZA.Tests.Olap
{
	/// <summary>
	/// Clears the Investigator's "licence checked" flag for the class and puts it back afterwards.
	/// </summary>
	public class UnlicensedFixture : IDisposable
	{
		private static readonly FieldInfo s_flag = typeof(Investigator).GetField("m_validLicense", BindingFlags.NonPublic | BindingFlags.Static);
		private readonly object m_previous;

		public UnlicensedFixture()
		{
			m_previous = s_flag.GetValue(null);
			s_flag.SetValue(null, false);
		}

		public void Dispose()
		{
			s_flag.SetValue(null, m_previous);
		}
	}

	[Collection("Investigator licence")]
	public class InvestigatorLicenceTests : IClassFixture<UnlicensedFixture>
	{
		[Fact]
		public void ConstructorWithoutLicenceThrows()
		{
			Assert.Throws<LicenseException>(() => new AdomdInvestigator("Provider=MSOLAP.3;Data Source=localhost;Initial Catalog=Sample"));
		}
	}
}
