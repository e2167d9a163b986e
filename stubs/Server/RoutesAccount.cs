// Stands in for the employer's server, which can't be had: login/logout, push token, side menu,
// profile and verification routes of /json/mobile/, computed from ServerState.
using System.Text.Json.Nodes;
using static NordaTia.Server.Api;

namespace NordaTia.Server;

public static partial class Routes
{
    public static void MapAccount(WebApplication app)
    {
        Map(app, "POST", "login", c =>
        {
            var S = c.S;
            if (S.UpdateRequired) return Err(15, "A new version of the app is required");
            var e = S.Find(c.Str("login"));
            if (e == null || e.Password != c.Str("password")) return Err(1, "Invalid username or password");
            if (!S.MobileSubscription) return Err(14, "Your employer has no subscription for the mobile app");
            if (S.InappropriateAccount) return Err(16, "This account can't log in to the mobile app");
            var sid = Guid.NewGuid().ToString("N");
            S.Sessions[sid] = e.Id;
            c.Http.Response.Headers.Append("Set-Cookie", $"{Cookie}={sid}; Path=/; HttpOnly");
            c.Http.Items["me"] = e;
            if (Call.Str(c.Body?["metadata"], "firebaseCloudMessagingToken") is { Length: > 0 } token) e.PushToken = token;
            var co = S.Company;
            var data = new
            {
                dateFormat = co.DateFormat, decimalSeparator = co.DecimalSeparator, accountId = e.Id, firstName = e.FirstName,
                lastName = e.LastName, locationId = co.LocationId, locationName = co.LocationName, role = e.Role,
                webAppVersion = co.WebAppVersion, firstLogin = e.FirstLogin, siteName = co.SiteName,
            };
            e.FirstLogin = false;
            return Ok(data);
        }, auth: false);

        Map(app, "POST", "login/perform-logout", c =>
        {
            var sid = c.Http.Request.Cookies[Cookie];
            if (sid != null) c.S.Sessions.Remove(sid);
            c.Http.Response.Headers.Append("Set-Cookie", $"{Cookie}=; Path=/; Expires=Thu, 01 Jan 1970 00:00:00 GMT");
            return Ok();
        }, auth: false);

        Map(app, "POST", "account/token/update-token", c =>
        {
            c.Me.PushToken = Call.Str(c.Body?["metadata"], "firebaseCloudMessagingToken");
            return Ok();
        });

        Map(app, "GET", "side-menu", c =>
        {
            var (S, me) = (c.S, c.Me);
            var method = VerifyMethod(me);
            return Ok(new
            {
                availableShiftsCount = AvailableFor(S, me).Count(r => S.Shift(r.Shift).Start >= S.Today),
                myShiftsWorkedCount = S.Worked.Where(w => w.Emp == me.Id && w.AdjIn != null && !me.Acknowledged.Contains(w.Date)).Select(w => w.Date).Distinct().Count(),
                unreadMessagesCount = InboxOf(S, me).Count(t => t.UnreadBy.Contains(me.Id)),
                conditionOfUseLink = Link(c, S.Company.ConditionOfUseLink), privacyNoticeLink = Link(c, S.Company.PrivacyNoticeLink),
                messageCenterEnabled = S.UserControls.GetValueOrDefault("messageCenterEnabled", true),
                avatarHash = me.AvatarHash,
                coworkersVisible = S.UserControls.GetValueOrDefault("cowokersVisible", true),
                verifyEmailLinkShouldBeDisplayed = method == "EMAIL" && !me.EmailVerified,
                verifyPhoneLinkShouldBeDisplayed = method == "TEXT" && !me.PhoneVerified,
            });
        });

        // ---- profile ----
        Map(app, "GET", "profile/avatar", c => Ok(new { imageFormat = "PNG", base64BinaryData = c.Me.Avatar }));
        Map(app, "POST", "profile/avatar", c =>
        {
            var data = c.Str("base64BinaryData");
            if (string.IsNullOrEmpty(data) || Convert.FromBase64String(data).Length == 0) throw Fail(400, "No image");
            c.Me.Avatar = data;
            return Ok(new { avatarUpdateRequested = false });
        });
        Map(app, "DELETE", "profile/avatar", c => { c.Me.Avatar = null; return Ok(); });

        Map(app, "GET", "profile/address", c => Ok(AddressOf(c.S, c.Me)));
        Map(app, "POST", "profile/address", c =>
        {
            var b = c.Body;
            var a = new Address
            {
                Address1 = Call.Str(b, "address1"), Address2 = Call.Str(b, "address2"), CityName = Call.Str(b, "cityName"),
                ZipCode = Call.Str(b, "zipCode"), CountryPk = Call.Long(b, "countryPk"), StatePk = Call.Long(b, "statePk"),
            };
            if (a.CountryPk != null && c.S.AddressCountries.All(x => x.Id != a.CountryPk)) throw Fail(400, "Unknown country");
            c.Me.Address = a;
            return Ok(AddressOf(c.S, c.Me));
        });

        Map(app, "GET", "profile/contact-information", c =>
        {
            var me = c.Me;
            return Ok(new
            {
                contactInformation = ContactOf(me),
                phoneCountryInfo = c.S.Countries.FirstOrDefault(x => x.ShortCountryName == me.Region) is Country k ? CountryJson(k) : null,
                loginMethod = me.LoginMethod, notificationPreferredMethod = me.Notify.PreferredMethod,
                receiveNotifications = me.Notify.ReceiveNotifications, emailVerified = me.EmailVerified, phoneValid = !string.IsNullOrEmpty(me.Phone),
            });
        });
        Map(app, "POST", "profile/contact-information", c =>
        {
            var (S, me) = (c.S, c.Me);
            string email = c.Str("email")?.Trim(), phone = c.Str("phoneNumber")?.Trim(), region = c.Str("region") ?? me.Region;
            CheckEmailFree(S, me, email);
            CheckPhoneFree(S, me, phone);
            bool emailChanged = !string.Equals(email, me.Email, StringComparison.OrdinalIgnoreCase);
            bool phoneChanged = Digits(phone) != Digits(me.Phone) || region != me.Region;
            me.Email = email; me.Phone = phone; me.Region = region;
            me.EmailShown = c.Bool("emailShown"); me.PhoneShown = c.Bool("phoneShown");
            if (emailChanged) me.EmailVerified = false;
            if (phoneChanged) me.PhoneVerified = false;
            var method = me.Notify.PreferredMethod;
            if (emailChanged && !string.IsNullOrEmpty(email) && method != "TEXT")
                return Ok(new { sendVerificationEmailResult = SendEmail(S, me), verificationMethod = "EMAIL" });
            if (phoneChanged && !string.IsNullOrEmpty(phone) && method == "TEXT")
                return Ok(new { sendVerificationSmsResult = SendSms(S, me, false), verificationMethod = "TEXT" });
            return Ok(new { verificationMethod = "NONE" });
        });
        Map(app, "GET", "profile/phone-country-info", c => Ok(c.S.Countries.Select(CountryJson).ToList()));

        Map(app, "GET", "profile/emergency-contact-info", c =>
            Ok(new { contactName = c.Me.Emergency.ContactName, phone = c.Me.Emergency.Phone, relationship = c.Me.Emergency.Relationship }));
        Map(app, "POST", "profile/emergency-contact-info", c =>
        {
            c.Me.Emergency = new Emergency { ContactName = c.Str("contactName"), Phone = c.Str("phone"), Relationship = c.Str("relationship") };
            return Ok();
        });

        Map(app, "GET", "profile/security-settings", c =>
        {
            var (S, me) = (c.S, c.Me);
            return Ok(new
            {
                allSecurityQuestions = S.SecurityQuestions.Select(q => Question(S, q.Id)).ToList(),
                securitySettings = new
                {
                    securityQuestion1 = Question(S, me.Q1), securityQuestion2 = Question(S, me.Q2),
                    securityQuestionAnswer1 = me.A1, securityQuestionAnswer2 = me.A2, loginMethod = me.LoginMethod,
                },
                userName = me.Login, birthdate = me.Birthdate == null ? null : Dt(ParseDate(me.Birthdate)),
                email = me.Email, phoneNumber = me.Phone,
                phoneNumberCountry = S.Countries.FirstOrDefault(x => x.ShortCountryName == me.Region)?.CountryName,
                phoneNumberUnique = !string.IsNullOrEmpty(me.Phone) && S.Employees.Count(e => Digits(e.Phone) == Digits(me.Phone)) == 1,
                phoneValid = !string.IsNullOrEmpty(me.Phone),
            });
        });
        Map(app, "POST", "profile/security-settings", c =>
        {
            var (S, me) = (c.S, c.Me);
            long q1 = Call.Long(c.Body["securityQuestion1"], "id") ?? 0, q2 = Call.Long(c.Body["securityQuestion2"], "id") ?? 0;
            if (S.SecurityQuestions.All(q => q.Id != q1) || S.SecurityQuestions.All(q => q.Id != q2) || q1 == q2) throw Fail(400, "Choose two different security questions");
            var method = c.Str("loginMethod");
            if (method is not ("EMAIL" or "PHONE_NUMBER" or "EMAIL_OR_PHONE_NUMBER")) throw Fail(400, "Unknown login method");
            me.Q1 = q1; me.Q2 = q2; me.LoginMethod = method;
            me.A1 = c.Str("securityQuestionAnswer1") ?? me.A1; me.A2 = c.Str("securityQuestionAnswer2") ?? me.A2;
            return Ok();
        });
        foreach (var page in new[] { "security-settings", "notification-settings" })
        {
            Map(app, "POST", $"profile/{page}/phone-number", c =>
            {
                var (S, me) = (c.S, c.Me);
                var phone = c.Str("phoneNumber")?.Trim();
                if (string.IsNullOrEmpty(phone)) throw Fail(400, "Phone number is empty");
                CheckPhoneFree(S, me, phone);
                var country = c.Str("phoneCountryName");
                var k = S.Countries.FirstOrDefault(x => x.CountryName == country || x.ShortCountryName == country);
                me.Phone = phone; me.PhoneVerified = false;
                if (k != null) me.Region = k.ShortCountryName;
                SendSms(S, me, false);
                return Ok(new { verificationSMSSent = true });
            });
            Map(app, "POST", $"profile/{page}/email", c =>
            {
                var email = c.Str("email")?.Trim();
                if (string.IsNullOrEmpty(email) || !email.Contains('@')) throw Fail(400, "Invalid e-mail");
                CheckEmailFree(c.S, c.Me, email);
                c.Me.Email = email; c.Me.EmailVerified = false;
                SendEmail(c.S, c.Me);
                return Ok();
            });
        }
        Map(app, "PUT", "profile/reset-password", c =>
        {
            if (c.Str("oldPassword") != c.Me.Password) throw Fail(26, "Current password is incorrect");
            var pw = c.Str("newPassword");
            if (string.IsNullOrEmpty(pw)) throw Fail(400, "New password is empty");
            c.Me.Password = pw;
            return Ok();
        });

        Map(app, "GET", "profile/notification-settings", c =>
        {
            var (S, me) = (c.S, c.Me);
            var weekEnd = (Array.IndexOf(WeekDays, S.Company.StartDayOfWeek) + 6) % 7;
            return Ok(new
            {
                availablePreferredMethods = new[] { "APP", "EMAIL", "TEXT" },
                notificationSettings = NotifyJson(me.Notify),
                optOutOfNotificationAllowed = S.UserControls.GetValueOrDefault("optOutOfNotificationEnabled", true),
                weekEndingDate = weekEnd, email = me.Email, emailVerified = me.EmailVerified, phoneNumber = me.Phone,
                phoneVerified = me.PhoneVerified, phoneValid = !string.IsNullOrEmpty(me.Phone), needSave = false,
            });
        });
        Map(app, "POST", "profile/notification-settings", c =>
        {
            var (S, me) = (c.S, c.Me);
            var b = c.Body;
            var n = new Notify
            {
                DontDisturbEnabled = c.Bool("dontDisturbEnabled"), ReceiveNotifications = c.Bool("receiveNotifications"),
                From = HmOf(c.Str("dontDisturbFromHour")), To = HmOf(c.Str("dontDisturbToHour")),
                Days = b["notificationDays"]?.AsArray().Select(d => d.GetValue<string>()).ToArray() ?? [],
                OpenShiftsHour = Call.Long(b, "openShiftsNotificationHour") ?? 0, PreferredMethod = c.Str("preferredMethod") ?? "APP",
            };
            if (n.Days.Any(d => !WeekDays.Contains(d)) || n.PreferredMethod is not ("NONE" or "APP" or "EMAIL" or "TEXT")) throw Fail(400, "Bad notification settings");
            me.Notify = n;
            if (n.ReceiveNotifications && n.PreferredMethod == "EMAIL" && !me.EmailVerified && !string.IsNullOrEmpty(me.Email))
                return Ok(new { verificationMethod = "EMAIL", sent = true, email = SendEmail(S, me).email });
            if (n.ReceiveNotifications && n.PreferredMethod == "TEXT" && !me.PhoneVerified && !string.IsNullOrEmpty(me.Phone))
                return Ok(new { verificationMethod = "TEXT", sent = true, phone = SendSms(S, me, false).phoneNumber, minutesNeedToWaitBeforeNextSending = 1 });
            return Ok(new { sent = false });
        });

        // ---- verification ----
        Map(app, "GET", "verification/send/validate", c =>
        {
            var (S, me) = (c.S, c.Me);
            var m = CheckVerifiable(me);
            bool expired = me.SmsCode == null || S.Now - me.SmsSentAt > SmsLife;
            return Ok(new { verificationMethod = m, verificationSmsExpired = m == "TEXT" ? expired : (bool?)null, phoneNumber = me.Phone });
        });
        Map(app, "POST", "verification/send", c =>
        {
            var (S, me) = (c.S, c.Me);
            return CheckVerifiable(me) == "EMAIL"
                ? Ok(new { sendVerificationEmailResult = SendEmail(S, me), verificationMethod = "EMAIL" })
                : Ok(new { sendVerificationSmsResult = SendSms(S, me, true), verificationMethod = "TEXT" });
        });
        Map(app, "POST", "verification/phone/token/validate", c =>
        {
            var (S, me) = (c.S, c.Me);
            if (me.PhoneVerified) throw Fail(211, "Phone number is already verified", me.Phone);
            if (me.SmsCode == null || S.Now - me.SmsSentAt > SmsLife) throw Fail(215, "The code has expired");
            if (c.Str("tokenValue")?.Trim() != me.SmsCode)
            {
                if (++me.SmsFailures < 3) throw Fail(214, "Invalid code");
                me.SmsCode = null;
                throw Fail(213, "Too many attempts, request a new code", "0");
            }
            me.PhoneVerified = true; me.SmsCode = null;
            return Ok(new { phoneNumber = me.Phone });
        });
    }

    static string Link(Call c, string link) => link?.StartsWith('/') == true ? $"{c.Http.Request.Scheme}://{c.Http.Request.Host}{link}" : link;

    public static readonly string[] WeekDays = ["SUNDAY", "MONDAY", "TUESDAY", "WEDNESDAY", "THURSDAY", "FRIDAY", "SATURDAY"];
    static readonly TimeSpan SmsLife = TimeSpan.FromMinutes(10);

    /// <summary>Which channel needs verifying: the preferred one, else whichever is unverified; null when none.</summary>
    static string VerifyMethod(Employee me) => me.Notify.PreferredMethod switch
    {
        "EMAIL" => "EMAIL",
        "TEXT" => "TEXT",
        _ => !me.EmailVerified && !string.IsNullOrEmpty(me.Email) ? "EMAIL" : !me.PhoneVerified && !string.IsNullOrEmpty(me.Phone) ? "TEXT" : null,
    };

    static string CheckVerifiable(Employee me)
    {
        var m = VerifyMethod(me);
        if (m == null) throw Fail(205, "Notifications are already verified");
        if (m == "EMAIL" && me.EmailVerified) throw Fail(201, "E-mail is already verified", me.Email);
        if (m == "TEXT" && me.PhoneVerified) throw Fail(211, "Phone number is already verified", me.Phone);
        if (m == "EMAIL" ? string.IsNullOrEmpty(me.Email) : string.IsNullOrEmpty(me.Phone)) throw Fail(206, "Enable notifications first");
        return m;
    }

    static SmsResult SendSms(ServerState S, Employee me, bool limit)
    {
        if (limit && me.SmsCode != null && S.Now - me.SmsSentAt < TimeSpan.FromSeconds(30)) throw Fail(212, "Wait before requesting a new code", me.Phone, "1");
        me.SmsCode = Random.Shared.Next(1000, 10000).ToString();
        me.SmsFailures = 0;
        me.SmsSentAt = S.Now;
        // No text message is sent here, although the route's reply reports an SMS as sent. This
        // stub only writes the four-digit code to the console, so someone testing
        // verification/phone/token/validate has to read the code from the server log.
        Console.WriteLine($"[server] SMS to {me.Phone} ({me.Login}): your NordaTia verification code is {me.SmsCode}");
        return new SmsResult { phoneNumber = me.Phone, minutesNeedToWaitBeforeResending = "1" };
    }
    sealed class SmsResult { public string phoneNumber { get; set; } public string minutesNeedToWaitBeforeResending { get; set; } }
    sealed class EmailResult { public string email { get; set; } }

    static EmailResult SendEmail(ServerState S, Employee me)
    {
        me.EmailSends++;
        // No e-mail is sent here either, although the reply names the address as if a verification
        // message went out. This stub only increments EmailSends and writes a console line, so the
        // address stays unverified until something outside this route marks it.
        Console.WriteLine($"[server] e-mail to {me.Email} ({me.Login}): verification link (call State.VerifyEmail(\"{me.Login}\") to follow it)");
        return new EmailResult { email = me.Email };
    }

    static void CheckEmailFree(ServerState S, Employee me, string email)
    {
        if (!string.IsNullOrEmpty(email) && S.Employees.Any(e => e != me && string.Equals(e.Email, email, StringComparison.OrdinalIgnoreCase)))
            throw Fail(12, "E-mail already exists", email);
    }
    static void CheckPhoneFree(ServerState S, Employee me, string phone)
    {
        if (!string.IsNullOrEmpty(phone) && S.Employees.Any(e => e != me && Digits(e.Phone) == Digits(phone)))
            throw Fail(23, "Phone number is in use", phone);
    }
    static string Digits(string s) => new((s ?? "").Where(char.IsDigit).ToArray());

    static object ContactOf(Employee me) => new { email = me.Email, emailShown = me.EmailShown, phoneNumber = me.Phone, phoneShown = me.PhoneShown, region = me.Region };
    static object CountryJson(Country k) => new { countryName = k.CountryName, shortCountryName = k.ShortCountryName, phoneCode = k.PhoneCode, internationalPhoneMask = k.InternationalPhoneMask };
    static object Question(ServerState S, long id) => S.SecurityQuestions.FirstOrDefault(q => q.Id == id) is Named q ? new { id = q.Id, text = q.Name } : null;
    static object NotifyJson(Notify n) => new
    {
        dontDisturbEnabled = n.DontDisturbEnabled, dontDisturbFromHour = n.From, dontDisturbToHour = n.To, notificationDays = n.Days,
        openShiftsNotificationHour = n.OpenShiftsHour, preferredMethod = n.PreferredMethod, receiveNotifications = n.ReceiveNotifications,
    };
    /// <summary>"HH:mm" from what JsonTimeConverter writes ("HH:mm") or a full date-time.</summary>
    static string HmOf(string s) => s == null ? "00:00" : s.Length == 5 ? Hm(DateTime.Today + ParseHm(s)) : Hm(ParseDate(s));

    static object AddressOf(ServerState S, Employee me)
    {
        var a = me.Address;
        var country = S.AddressCountries.FirstOrDefault(x => x.Id == a.CountryPk);
        var states = country?.States ?? S.AddressCountries.SelectMany(x => x.States).ToArray();
        return new
        {
            addressDto = new { address1 = a.Address1, address2 = a.Address2, cityName = a.CityName, countryPk = a.CountryPk, statePk = a.StatePk, zipCode = a.ZipCode },
            allCountries = S.AddressCountries.Select(x => new { id = x.Id, name = x.Name }).ToList(),
            allStates = states.Select(x => new { id = x.Id, name = x.Name }).ToList(),
            hasPendingChanges = false,
        };
    }
}
