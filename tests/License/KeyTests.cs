/*
 * Checks that a key is validated against a customer name, that the check fails when no licence is
 * stored, and that a temporary licence carries its expiry date in braces after the name.
 */
using CYNEZA.License;
using Xunit;

namespace CYNEZA.Tests.License
{
    public class KeyTests
    {
        [Fact]
        public void RefusesAKeyThatDoesNotBelongToTheName()
        {
            Assert.False(Key.ValidateKey("Some Customer", "AAAA-BBBB-CCCC-DDDD-EEEE", 13));
            // An empty key is refused as well.
            Assert.False(Key.ValidateKey("Some Customer", "", 5));
        }

        [Fact]
        public void CheckLicenseRefusesWhenNoLicenceIsStored()
        {
            string product = "Elralia Olap Controls";
            Assert.False(Key.CheckLicense(ref product, true));
            // A refused check leaves the product string passed by ref unchanged.
            Assert.Equal("Elralia Olap Controls", product);
        }

        [Fact]
        public void TemporaryLicenceCarriesItsExpiryInBraces()
        {
            Assert.False(Key.isTempLicence("Some Customer"));
            Assert.True(Key.isTempLicence("Some Customer {12/31/2026}"));
            // As the expected value shows, the text inside the braces is read month first, then
            // day, then year.
            Assert.Equal(new System.DateTime(2026, 12, 31), Key.getLicenceExpiryDate("Some Customer {12/31/2026}"));
        }
    }
}
