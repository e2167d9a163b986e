using Common.Api.Abstract;
using NordaTia.ViewModels.Login;
using Xunit;

namespace NordaTia.Tests
{
    public class AccountJobTests
    {
        [Fact]
        public void TheAppStartsAndTheServerAddressLeadsToTheLoginPage()
        {
            using var run = AppRun.Start();

            run.EnterServerAddress();

            run.Screen<LoginViewModel>();
            Assert.Equal(run.Server.Url, BaseApiService.ServerUrl);
        }
    }
}
