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

        [Fact]
        public void RightPasswordLandsOnTheSideMenuWithMySchedule()
        {
            using var run = AppRun.Start();
            run.EnterServerAddress();

            run.LogIn();

            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
        }
    }
}
