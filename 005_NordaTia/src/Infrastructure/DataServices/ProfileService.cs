/*
 * Profile operations forward to ProfileApiService and convert each API result with
 * ToServiceResult. On success, some calls also cache data in local stores: country and state lists
 * with the selected entry flagged, security questions with their order, and avatar bytes on the
 * current user record. Avatar changes are announced through MessagingCenter under AvatarUpdateKey.
 * The service also listens to SideMenuService broadcasts and reloads the avatar when the reported
 * avatar hash changes. The cached lookups only see data after the matching fetch has succeeded
 * (GetAddressAsync for regions, GetSecuritySettingsAsync for questions and login method).
 */
using Common.DB.Concrete;
using Common.DB.Models;
using Common.Infrastructure.DataServices;
using NordaTia.Api.Models;
using NordaTia.Api.Models.Profile;
using NordaTia.Api.Services;
using NordaTia.DB.Concrete;
using NordaTia.DB.Models;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models;
using NordaTia.Models.Enums;
using NordaTia.Models.Profile;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AutoMapper;

namespace NordaTia.Infrastructure.DataServices
{
    public class ProfileService
    {
        /// <summary>
        /// Message name sent after the avatar stored on the user record is saved, deleted or
        /// reloaded, so listeners can re-read it through GetAvatarSource or HasAvatar.
        /// </summary>
        public const string AvatarUpdateKey = "AvatarUpdateKey";
        /// <summary>
        /// Static, so every ProfileService instance shares one value; it holds the enum's default
        /// until SetLoginMethod or a successful GetSecuritySettingsAsync assigns it.
        /// </summary>
        private static LoginMethod _loginMethod;
        #region -- Public properties --
        public ProfileApiService ProfileApiService { get; }

        public UserDBService UserDBService { get; }

        public RegionDBService RegionDBService { get; }

        public SecurityQuestionDBService SecurityQuestionDBService { get; }
        #endregion
        #region -- Constructors --
        public ProfileService(
            ProfileApiService profileApiService,
            UserDBService userDBService,
            RegionDBService regionDBService,
            SecurityQuestionDBService securityQuestionDBService)
        {
            ProfileApiService = profileApiService;
            UserDBService = userDBService;
            RegionDBService = regionDBService;
            SecurityQuestionDBService = securityQuestionDBService;

            // The payload of each SideMenuService broadcast is the model as it was before the
            // change, and the handler compares it with the sender's current model.
            MessagingCenter.Subscribe<SideMenuService, SideMenuInfoModel>(
                this,
                SideMenuService.SideMenuUpdateKey,
                SideMenuUpdateHandler);
        }
        #endregion
        #region -- Private helpers --
        /// <summary>
        /// Only a change of avatar hash triggers a reload, for example old "a1" against new "b2";
        /// equal hashes do nothing. The old model is never null here because SideMenuService starts
        /// with an empty model. UpdateAvatarAsync is async void, so this handler returns without
        /// waiting for the reload.
        /// </summary>
        private void SideMenuUpdateHandler(SideMenuService sideMenuService, SideMenuInfoModel oldModel)
        {
            var model = sideMenuService.SideMenuInfoModel;
            if (oldModel.AvatarHash != model.AvatarHash)
            {
                UpdateAvatarAsync();
            }
        }
        #endregion
        #region -- Public helpers --
        /// <summary>
        /// Pure pass-through: the API call's result is converted by ToServiceResult and no local
        /// store is touched; most methods below follow the same pattern.
        /// </summary>
        public async Task<ServiceResult<VerificationSendResultModel>> RequestAccountVerificationAsync()
        {
            var apiResultModel = await ProfileApiService.RequestAccountVerificationAsync().ConfigureAwait(false);

            return apiResultModel.ToServiceResult<VerificationSendResultModel>();
        }

        public async Task<ServiceResult<VerificationModel>> ValidateVerificationAsync()
        {
            var apiResultModel = await ProfileApiService.ValidateVerificationAsync().ConfigureAwait(false);

            return apiResultModel.ToServiceResult<VerificationModel>();
        }

        public async Task<ServiceResult<string>> VerifyPhoneAsync(string code)
        {
            var apiResultModel = await ProfileApiService.VerifyPhoneAsync(code).ConfigureAwait(false);
            return apiResultModel.ToServiceResult<string>();
        }

        
        /// <summary>
        /// Builds an image from the avatar bytes on the last logged-in user's record, which must
        /// exist. A null array falls back to the file image named "user". The factory passed to
        /// FromStream creates a new MemoryStream over the same array on each call, so the image can
        /// be loaded more than once.
        /// </summary>
        public ImageSource GetAvatarSource()
        {
            var avatar = UserDBService.GetLastLoggedInUser().Avatar;
            if (avatar == null)
            {
                return ImageSource.FromFile("user");
            }

            var stream = new Func<Stream>(() => new MemoryStream(avatar));
            return ImageSource.FromStream(stream);
        }

        public async Task<ServiceResult<AvatarUpdateResultModel>> SaveAvatarAsync(byte[] photo)
        {
            // The format is fixed to "PNG" whatever the bytes are, and the raw photo array is
            // assigned to Base64BinaryData unchanged.
            AvatarApiModel avatar = new AvatarApiModel { ImageFormat="PNG", Base64BinaryData = photo};
            var apiResultModel = await ProfileApiService.SaveAvatarAsync(avatar).ConfigureAwait(false);

            // The local record is updated and the message sent only after the server accepts the
            // upload, so a failed call leaves the cached avatar as it was.
            if (apiResultModel.Success)
            {
                UserDBService.UpdateCurrentUser(user => user.Avatar = photo);
                MessagingCenter.Send(this, AvatarUpdateKey);
            }

            return apiResultModel.ToServiceResult<AvatarUpdateResultModel>();
        }

        public async Task<ServiceResult> DeleteAvatarAsync()
        {
            var apiResultModel = await ProfileApiService.DeleteAvatarAsync().ConfigureAwait(false);

            if (apiResultModel.Success)
            {
                // Clearing the bytes makes HasAvatar return false and GetAvatarSource fall back to
                // the default image.
                UserDBService.UpdateCurrentUser(user => user.Avatar = null);
                MessagingCenter.Send(this, AvatarUpdateKey);
            }

            return apiResultModel.ToServiceResult();
        }

        /// <summary>
        /// True for any non-null array, including an empty one.
        /// </summary>
        public bool HasAvatar()
        {
            var user = UserDBService.GetLastLoggedInUser();
            return user.Avatar != null;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or observe its exceptions. The
        /// download runs on the thread pool, and a failed load leaves the stored avatar unchanged.
        /// </summary>
        public async void UpdateAvatarAsync()
        {
            await Task.Run( async () =>
            {
                var result = await LoadAvatarAsync().ConfigureAwait(false);
                if (result.Success)
                {
                    UserDBService.UpdateCurrentUser(user => user.Avatar = result.Data);
                }
            }).ConfigureAwait(false);

            // Sent even when the load failed. Because of ConfigureAwait(false), it is not sent on
            // the caller's captured context, so subscribers run on whatever thread finished the
            // work.
            MessagingCenter.Send(this, AvatarUpdateKey);
        }

        async Task<ServiceResult<byte[]>> LoadAvatarAsync()
        {
            var apiResultModel = await ProfileApiService.GetAvatarAsync().ConfigureAwait(false);
            return apiResultModel.ToServiceResult<byte[]>();
        }
        #endregion

        /// <summary>
        /// On success, the cached region lists are replaced. Each country is flagged IsSelected
        /// when its Id equals the address's CountryPk, for example CountryPk 5 selects only the
        /// country with Id 5. A null AddressDto makes ?. yield null, every comparison is false, and
        /// nothing is selected. States follow the same rule with StatePk.
        /// </summary>
        public async Task<ServiceResult<AddressModel>> GetAddressAsync()
        {
            var apiResultModel = await ProfileApiService.GetAddressAsync().ConfigureAwait(false);
            if (apiResultModel.Success)
            {
                // Uses the static Mapper, so AutoMapper must already be configured with these
                // profiles before any method here maps.
                var countriesDb = Mapper.Map<IEnumerable<CountryDBModel>>(apiResultModel.Data.AllCountries);
                countriesDb
                    .ForEach(x =>
                    {
                        x.IsSelected = x.Id == apiResultModel.Data.AddressDto?.CountryPk;
                    });
                RegionDBService.SaveCountries(countriesDb);

                var statesDb = Mapper.Map<IEnumerable<StateDBModel>>(apiResultModel.Data.AllStates);
                statesDb
                    .ForEach(x =>
                    {
                        x.IsSelected = x.Id == apiResultModel.Data.AddressDto?.StatePk;
                    });
                RegionDBService.SaveStates(statesDb);
            }

            return apiResultModel.ToServiceResult<AddressModel>();
        }

        public async Task<ServiceResult> SaveAddressAsync(BaseAddressModel address)
        {
            var model = Mapper.Map<BaseAddressApiModel>(address);
            var apiResultModel = await ProfileApiService.SaveAddressAsync(model).ConfigureAwait(false);

            return apiResultModel.ToServiceResult();
        }

        public CountryModel SelectedCountryModel { get; set; }

        public async Task<ServiceResult<ContactsModel>> GetContactsAsync()
        {
            var apiResultModel = await ProfileApiService.GetContactsAsync().ConfigureAwait(false);

            return apiResultModel.ToServiceResult<ContactsModel>();
        }

        public async Task<ServiceResult<VerificationSendResultModel>> SaveContactInformationAsync(ContactInformationModel model)
        {
            var apiModel = Mapper.Map<ContactInformationApiModel>(model);
            var apiResultModel = await ProfileApiService.SaveContactInformationAsync(apiModel).ConfigureAwait(false);

            return apiResultModel.ToServiceResult<VerificationSendResultModel>();
        }

        public async Task<ServiceResult<IList<CountryModel>>> GetCountriesAsync()
        {
            var apiResultModel = await ProfileApiService.GetCountriesAsync().ConfigureAwait(false);

            return apiResultModel.ToServiceResult<IList<CountryModel>>();
        }

        public async Task<ServiceResult<EmergencyContactInformationModel>> GetEmergencyContactInformationAsync()
        {
            var apiResultModel = await ProfileApiService.GetEmergencyContactInformationAsync().ConfigureAwait(false);

            return apiResultModel.ToServiceResult<EmergencyContactInformationModel>();
        }

        public async Task<ServiceResult> SaveEmergencyContactInformationAsync(EmergencyContactInformationModel model)
        {
            var apiModel = Mapper.Map<EmergencyContactInformationApiModel>(model);
            var apiResultModel = await ProfileApiService.SaveEmergencyContactInformationAsync(apiModel).ConfigureAwait(false);

            return apiResultModel.ToServiceResult();
        }

        /// <summary>
        /// Reads whatever the region store holds, which GetAddressAsync fills, and maps it for
        /// display.
        /// </summary>
        public IEnumerable<RegionModel> GetCountries()
        {
            var countriesModel = RegionDBService.GetCountries();
            return Mapper.Map<IEnumerable<RegionModel>>(countriesModel);
        }

        public IEnumerable<RegionModel> GetStates()
        {
            var statesModel = RegionDBService.GetStates();
            return Mapper.Map<IEnumerable<RegionModel>>(statesModel);
        }

        public void SelectCountry(long id)
            => RegionDBService.SelectCountry(id);

        public void SelectState(long id)
            => RegionDBService.SelectState(id);

        /// <summary>
        /// Returns the record the store reports as selected, set by GetAddressAsync or
        /// SelectCountry.
        /// </summary>
        public RegionModel GetSelectedCoutry()
        {
            var countryModel = RegionDBService.GetSelectedCountry();
            return Mapper.Map<RegionModel>(countryModel);
        }

        public RegionModel GetSelectedSate()
        {
            var stateModel = RegionDBService.GetSelectedState();
            return Mapper.Map<RegionModel>(stateModel);
        }

        /// <summary>
        /// On success, the question whose Id matches SecurityQuestion1 gets Order 1, the one
        /// matching SecurityQuestion2 gets Order 2, and others keep their default. If both Ids are
        /// the same, one object is found twice and ends with Order 2. The login method from these
        /// settings is also stored in the shared static field.
        /// </summary>
        public async Task<ServiceResult<FullSecuritySettingsModel>> GetSecuritySettingsAsync()
        {
            var apiResultModel = await ProfileApiService.GetSecuritySettingsAsync().ConfigureAwait(false);
            if (apiResultModel.Success)
            {
                var questions = Mapper.Map<IEnumerable<SecurityQuestionDBModel>>(apiResultModel.Data.AllSecurityQuestions);
                var selectedQuestion = questions.FirstOrDefault(x => x.Id == apiResultModel.Data.SecuritySettings.SecurityQuestion1.Id);
                if(selectedQuestion != null)
                {
                    selectedQuestion.Order = 1;
                }

                var selectedQuestion2 = questions.FirstOrDefault(x => x.Id == apiResultModel.Data.SecuritySettings.SecurityQuestion2.Id);
                if(selectedQuestion2 != null)
                {
                    selectedQuestion2.Order = 2;
                }       

                // Saved after the orders are assigned, so GetSelectedSecurityQuestion(1) and (2)
                // can find the questions the server reported.
                SecurityQuestionDBService.SaveSecurityQuestions(questions);

                SetLoginMethod(apiResultModel.Data.SecuritySettings.LoginMethod);
            }

            return apiResultModel.ToServiceResult<FullSecuritySettingsModel>();
        }

        public async  Task<ServiceResult> SaveSecuritySettingsAsync(SecuritySettingsModel model)
        {
            var apiResultModel = await ProfileApiService.SaveSecuritySettingsAsync(Mapper.Map<SecuritySettingsApiModel>(model)).ConfigureAwait(false);

            return apiResultModel.ToServiceResult();
        }

        /// <summary>
        /// The order argument matches the values assigned in GetSecuritySettingsAsync, 1 or 2.
        /// </summary>
        public SecuirityQuestionModel GetSelectedSecurityQuestion(int order)
        {
            var securityQuestionModel = SecurityQuestionDBService.GetSelectedQuestion(order);
            return Mapper.Map<SecuirityQuestionModel>(securityQuestionModel);
        }

        public void SelectSecurityQuestion(long id, int order)
            => SecurityQuestionDBService.SelectSecurityQuestion(id, order);

        public IEnumerable<SecuirityQuestionModel> GetSecuirityQuestions()
        {
            var securityQuestions = SecurityQuestionDBService.GetSecurityQuestions();
            return Mapper.Map<IEnumerable<SecuirityQuestionModel>>(securityQuestions);
        }

        /// <summary>
        /// Returns the shared static value, which is the enum default until something sets it.
        /// </summary>
        public LoginMethod GetLoginMethod()
            => _loginMethod;

        public void SetLoginMethod(LoginMethod loginMethod)
            => _loginMethod = loginMethod;

        /// <summary>
        /// The flag only picks which API endpoint receives the phone and country; both return the
        /// same result type, which is converted to a bool result.
        /// </summary>
        public async Task<ServiceResult<bool>> SavePhoneAsync(bool isFromSecuritySettings, string phone, string country)
        {

            ResultApiModel<PhoneResponseApiModel> apiResultModel;
            if (isFromSecuritySettings)
            {
                apiResultModel = await ProfileApiService.SavePhoneFromSecuritySettingsAsync(phone,country).ConfigureAwait(false);
            }
            else
            {
                apiResultModel = await ProfileApiService.SavePhoneFromNotificationSettingsAsync(phone, country).ConfigureAwait(false);
            }

            return apiResultModel.ToServiceResult<bool>();
        }

        /// <summary>
        /// As with SavePhoneAsync, the flag only chooses the endpoint.
        /// </summary>
        public async Task<ServiceResult> SaveEmailAsync(bool isFromSecuritySettings, string email)
        {
            ResultApiModel apiResultModel;
            if (isFromSecuritySettings)
            {
                apiResultModel = await ProfileApiService.SaveEmailFromSecuritySettingsAsync(email).ConfigureAwait(false);
            }
            else
            {
                apiResultModel = await ProfileApiService.SaveEmailFromNotificationSettingsAsync(email).ConfigureAwait(false);
            }

            return apiResultModel.ToServiceResult();
        }

        /// <summary>
        /// The new password comes first in the parameter list, so callers must pass the arguments
        /// in that order.
        /// </summary>
        public async Task<ServiceResult> ChangePasswordAsync(string newPassword, string oldPassword)
        {
            ChangePasswordApiModel model = new ChangePasswordApiModel()
            {
                OldPassword = oldPassword,
                NewPassword = newPassword,
            };
            var apiResultModel = await ProfileApiService.ChangePasswordAsync(model).ConfigureAwait(false);

            return apiResultModel.ToServiceResult();
        }

        public async Task<ServiceResult<FullNotificationSettingsModel>> GetNotificationSettingsAsync()
        {
            var apiResultModel = await ProfileApiService.GetNotificationSettingsAsync().ConfigureAwait(false);

            return apiResultModel.ToServiceResult<FullNotificationSettingsModel>();
        }

        /// <summary>
        /// The settings are mapped to the API model inline and the call's result is converted
        /// without caching anything locally.
        /// </summary>
        public async Task<ServiceResult<NotificationSettingsResultModel>> SaveNotificationSettingsAsync(NotificationSettingsModel model)
        {
            var apiResultModel = await ProfileApiService.SaveNotificationSettingsAsync(Mapper
                .Map<NotificationSettingsApiModel>(model)).ConfigureAwait(false);

            return apiResultModel.ToServiceResult<NotificationSettingsResultModel>();
        }
    }
}
