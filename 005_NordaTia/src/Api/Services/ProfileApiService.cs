/*
 * Wraps the profile and verification endpoints: phone verification, avatar, address, contact and
 * emergency contact data, security settings, password change and notification settings. Each
 * method builds one ApiParams (a URL under BaseUrl, plus an optional method, body and timeout),
 * awaits the inherited GetApiResultAsync and returns the parsed envelope without inspecting
 * Success or the messages. Changing a phone number or email exists twice, once under
 * security-settings and once under notification-settings, with identical bodies but separate
 * endpoints. The class declares no fields, so the calls share no state and need no particular
 * order.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Common.Api;
using NordaTia.Api.Models;
using NordaTia.Api.Models.Profile;

namespace NordaTia.Api.Services
{
    public class ProfileApiService : ApiService
    {
        public async Task<ResultApiModel<VerificationSendResponseApiModel>> RequestAccountVerificationAsync()
        {
            // A POST with no body. Its VerificationSendResponseApiModel result type is also
            // returned by SaveContactInformationAsync.
            var result = await GetApiResultAsync<ResultApiModel<VerificationSendResponseApiModel>>(new ApiParams
            {
                Url = BaseUrl + "verification/send",
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<VerificationApiModel>> ValidateVerificationAsync()
        {
            // Uses GET on a path nested under verification/send, and sends no parameters.
            var result = await GetApiResultAsync<ResultApiModel<VerificationApiModel>>(new ApiParams
            {
                Url = BaseUrl + "verification/send/validate",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<CodeVerificationResponseApiModel>> VerifyPhoneAsync(string code)
        {
            // The caller's code is wrapped in a CodeVerificationApiModel, which is posted as the
            // body.
            var result = await GetApiResultAsync<ResultApiModel<CodeVerificationResponseApiModel>>(new ApiParams
            {
                Url = BaseUrl + "verification/phone/token/validate",
                HttpMethod = HttpMethod.Post,
                Body = new CodeVerificationApiModel
                {
                    Code = code
                }
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<AvatarApiModel>> GetAvatarAsync()
        {
            // Sets TimeOut to 120000, the same value SaveAvatarAsync marks as two minutes. Most
            // other calls leave the timeout to the ApiParams default.
            var result = await GetApiResultAsync<ResultApiModel<AvatarApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/avatar",
                HttpMethod = HttpMethod.Get,
                TimeOut = 120000
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<AvatarUpdateResultApiModel>> SaveAvatarAsync(AvatarApiModel model)
        {
            // Same path as GetAvatarAsync and DeleteAvatarAsync. The HTTP method alone selects the
            // save action, and the caller's AvatarApiModel is posted as the body.
            var result = await GetApiResultAsync<ResultApiModel<AvatarUpdateResultApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/avatar",
                Body = model,
                HttpMethod = HttpMethod.Post,
                TimeOut = 120000 // 2 minutes
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> DeleteAvatarAsync()
        {
            // DELETE on the shared avatar path, with no body and no timeout override.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "profile/avatar",
                HttpMethod = HttpMethod.Delete
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<AddressApiModel>> GetAddressAsync()
        {
            // No HttpMethod is set, so the request uses whatever ApiParams defaults to.
            var result = await GetApiResultAsync<ResultApiModel<AddressApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/address",
            }).ConfigureAwait(false);

            return result;
        }
        
        public async Task<ResultApiModel> SaveAddressAsync(BaseAddressApiModel address)
        {
            // The response is parsed as ResultApiModel<AddressApiModel>, but the method is
            // declared to return the base envelope. A caller that needs the returned address must
            // cast back to the typed form.
            var result = await GetApiResultAsync<ResultApiModel<AddressApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/address",
                HttpMethod = HttpMethod.Post,
                Body = address
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<ContactsApiModel>> GetContactsAsync()
        {
            var result = await GetApiResultAsync<ResultApiModel<ContactsApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/contact-information",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<VerificationSendResponseApiModel>> SaveContactInformationAsync(ContactInformationApiModel apiModel)
        {
            // Returns the same VerificationSendResponseApiModel type as
            // RequestAccountVerificationAsync, because the save response is read as
            // verification-send data.
            var result = await GetApiResultAsync<ResultApiModel<VerificationSendResponseApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/contact-information",
                HttpMethod = HttpMethod.Post,
                Body = apiModel
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<System.Collections.Generic.IList<CountryApiModel>>> GetCountriesAsync()
        {
            // The Data payload is a list of CountryApiModel entries read from the
            // phone-country-info path.
            var result = await GetApiResultAsync<ResultApiModel<System.Collections.Generic.IList<CountryApiModel>>>(new ApiParams
            {
                Url = BaseUrl + "profile/phone-country-info",
                HttpMethod = HttpMethod.Get,
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<EmergencyContactInformationApiModel>> GetEmergencyContactInformationAsync()
        {
            var result = await GetApiResultAsync<ResultApiModel<EmergencyContactInformationApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/emergency-contact-info",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> SaveEmergencyContactInformationAsync(EmergencyContactInformationApiModel apiModel)
        {
            // Posts the same EmergencyContactInformationApiModel type that
            // GetEmergencyContactInformationAsync reads, and gets only the untyped envelope back.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "profile/emergency-contact-info",
                HttpMethod = HttpMethod.Post,
                Body = apiModel
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<SecuritySettingsResponseApiModel>> GetSecuritySettingsAsync()
        {
            // Like GetAddressAsync, this sets no HttpMethod and depends on the ApiParams default.
            var result = await GetApiResultAsync<ResultApiModel<SecuritySettingsResponseApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/security-settings"
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> SaveSecuritySettingsAsync(SecuritySettingsApiModel model)
        {
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "profile/security-settings",
                Body = model,
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<PhoneResponseApiModel>> SavePhoneFromSecuritySettingsAsync(string phoneNumber, string country)
        {
            // Builds the same PhoneApiModel body as SavePhoneFromNotificationSettingsAsync, but
            // posts it under security-settings.
            var result = await GetApiResultAsync<ResultApiModel<PhoneResponseApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/security-settings/phone-number",
                HttpMethod = HttpMethod.Post,
                Body = new PhoneApiModel
                {
                    PhoneNumber = phoneNumber,
                    PhoneCountryName = country
                }
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> SaveEmailFromSecuritySettingsAsync(string email)
        {
            // The anonymous object's property is written as email, which sets the JSON key. The
            // value is the parameter.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "profile/security-settings/email",
                HttpMethod = HttpMethod.Post,
                Body = new
                {
                    email = email
                }
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> ChangePasswordAsync(ChangePasswordApiModel model)
        {
            // A PUT whose body is the caller's ChangePasswordApiModel, carrying both the old and
            // the new password.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "profile/reset-password",
                Body = model,
                HttpMethod = HttpMethod.Put
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<NotificationSettingsResponseApiModel>> GetNotificationSettingsAsync()
        {
            // No HttpMethod is set here either, so the ApiParams default applies.
            var result = await GetApiResultAsync<ResultApiModel<NotificationSettingsResponseApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/notification-settings"
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<NotificationSettingsResultApiModel>> SaveNotificationSettingsAsync(NotificationSettingsApiModel model)
        {
            // Posts the caller's NotificationSettingsApiModel and reads the result as
            // NotificationSettingsResultApiModel.
            var result = await GetApiResultAsync<ResultApiModel<NotificationSettingsResultApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/notification-settings",
                Body = model,
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<PhoneResponseApiModel>> SavePhoneFromNotificationSettingsAsync(string phoneNumber, string country)
        {
            // The body matches SavePhoneFromSecuritySettingsAsync, and only the URL differs.
            var result = await GetApiResultAsync<ResultApiModel<PhoneResponseApiModel>>(new ApiParams
            {
                Url = BaseUrl + "profile/notification-settings/phone-number",
                HttpMethod = HttpMethod.Post,
                Body = new PhoneApiModel
                {
                    PhoneNumber = phoneNumber,
                    PhoneCountryName = country
                }
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> SaveEmailFromNotificationSettingsAsync(string email)
        {
            // The anonymous object { email } takes its property name from the parameter. The JSON
            // key is email, and renaming the parameter would change that key.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "profile/notification-settings/email",
                HttpMethod = HttpMethod.Post,
                Body = new
                {
                    email
                }
            }).ConfigureAwait(false);

            return result;
        }
    }
}
