using CYNEZA.Common.Utils;
using CYNEZA.Olap;
using Xunit;

namespace CYNEZA.Tests.Olap
{
	/// <summary>
	/// Clears the Investigator's "licence checked" flag for the class and puts it back afterwards.
	/// </summary>
	public class UnlicensedFixture : LicensedFixture
	{
		public UnlicensedFixture() : base(false)
		{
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
