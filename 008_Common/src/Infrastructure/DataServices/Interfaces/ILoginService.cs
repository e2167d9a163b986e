/*
 * Contract for the login session: the current user, which AnalyticsEvent reads, plus login with an
 * optional remember-me flag, logout and a token update.
 */
using System.Threading.Tasks;

using Common.Models;

namespace Common.Infrastructure.DataServices.Interfaces
{
    public interface ILoginService
    {
        UserModel CurrentUser { get; }

        Task<ServiceResult<bool>> LoginAsync(string userName, string password, bool rememberMe = false);

        Task<bool> LogoutAsync();

        Task<bool> UpdateTokenAsync(string oldToken);
    }
}
