/*
 * Checks shared helpers and request handling. EncryptionHelper must round-trip passwords and turn
 * null into no bytes, and back into an empty string. IsEmail must accept or reject addresses by
 * their shape. A failed HTTP answer must reach the caller as a failed result after passing through
 * an API service and ToServiceResult. The request tests share app state through the AppState
 * collection, so xUnit never runs them alongside other classes in that collection, and each
 * constructor calls RunningApp.Ensure before any test resolves a service from IoC.Container.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Common.Helpers;
using Common.Infrastructure;
using Common.Resources.Multilingual;
using Core.Extensions;
using NordaTia.Api.Services;
using NordaTia.Infrastructure.DataServices;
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

            // The stored bytes must differ from the plain UTF-8 bytes, so an encoding that merely
            // round-trips the text without changing it fails here.
            Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes(password), data);
            // The second case uses accented letters, so multi-byte UTF-8 characters must survive
            // both directions.
            Assert.Equal(password, EncryptionHelper.DecryptString(data));
        }

        [Fact]
        public void EmptyPasswordIsStoredAsNoBytesAndReadBackEmpty()
        {
            // Null maps to an empty byte array, and decrypting null gives an empty string rather
            // than null.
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
            // The .com and .co.uk cases pass while .info fails, so a dot and a suffix alone are
            // not enough; a space, a missing dot or an empty string give false rather than an
            // exception.
            Assert.Equal(valid, address.IsEmail());
        }
    }

    /// <summary>
    /// BaseApiService's reading of a failed HTTP answer, as the app's API services and their
    /// ToServiceResult hand it on.
    /// </summary>
    [Collection(AppStateCollection.Name)]
    public class CommonRequestRulesTests
    {
        public CommonRequestRulesTests()
        {
            RunningApp.Ensure();
        }

        [Theory]
        // A 401 with the empty reason phrase is an expired session: one try, then log out.
        [InlineData("HTTP/1.1 401 \r\nContent-Length: 0\r\nConnection: close\r\n\r\n", 1, true)]
        // An empty body is tried three times, then shown as the empty-response error.
        [InlineData("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n", 3, false)]
        public async Task AFailedAnswerBecomesAFailedResult(string answer, int tries, bool logsOut)
        {
            // AgainstServerAnswering makes the server reply with the raw answer text and returns
            // the service result together with how many requests reached the server.
            var (result, requests) = await RunningApp.AgainstServerAnswering(answer,
                async () => (await IoC.Container.Resolve<SideMenuApiService>().GetSideMenuInfoAsync()).ToServiceResult());

            Assert.False(result.Success);
            // The request count shows the retry rule: one request for the 401 and three for the
            // empty body.
            Assert.Equal(tries, requests);
            Assert.Equal(logsOut, result.Error.IsLogOutNecessary);
            // The logout flag and the message must agree: a session-expired error asks for logout,
            // and an empty-response error does not.
            Assert.Equal(logsOut ? CommonLabels.SessionExpiredError : CommonLabels.NullResponseError, result.Error.Message);
        }
    }
}
