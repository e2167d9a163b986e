using Common.Helpers;
using Core.Extensions;
using Xunit;

namespace NordaTia.Tests
{
    public class CommonRulesTests
    {
        [Theory]
        [InlineData("p@ss w0rd!")]
        [InlineData("ñandú ünïcode")]
        public void EncryptedPasswordDecryptsToTheSameText(string password)
        {
            var data = EncryptionHelper.EncryptString(password);

            Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes(password), data);
            Assert.Equal(password, EncryptionHelper.DecryptString(data));
        }

        [Fact]
        public void EmptyPasswordIsStoredAsNoBytesAndReadBackEmpty()
        {
            Assert.Empty(EncryptionHelper.EncryptString(null));
            Assert.Equal(string.Empty, EncryptionHelper.DecryptString(null));
        }

        [Theory]
        [InlineData("ann.lee@example.com", true)]
        [InlineData("ann-lee@mail.co.uk", true)]
        [InlineData("ann.lee@example.info", false)]
        [InlineData("ann.lee@example", false)]
        [InlineData("ann lee@example.com", false)]
        [InlineData("", false)]
        public void EmailAddressesAreCheckedByTheirShape(string address, bool valid)
        {
            Assert.Equal(valid, address.IsEmail());
        }
    }
}
