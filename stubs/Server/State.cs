// Stands in for the employer's server, which can't be had: its data store (company, employees,
// shifts and shift requests, notes, message threads, worked shifts, availability, time off and
// profiles), kept in memory and loaded from seed.json. Day numbers in the seed are offsets from today.
// The public Set*/Approve*/Verify* methods are the in-process switches tests use; no route reaches them.
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace NordaTia.Server;

public class Company
{
    public long LocationId; public string LocationName, SiteName, DateFormat, DecimalSeparator, WebAppVersion;
    public string StartDayOfWeek, ConditionOfUseLink, PrivacyNoticeLink;
    public int[] Blackout = [];
    public int MaxRequestDays = 365;
}
public class Named { public long Id; public string Name; public long[] Members = []; public Named[] States = []; }
public class Country { public string CountryName, ShortCountryName, InternationalPhoneMask; public uint PhoneCode; }
public class Address { public string Address1, Address2, CityName, ZipCode; public long? CountryPk, StatePk; }
public class Emergency { public string ContactName, Phone, Relationship; }
public class Notify
{
    public bool DontDisturbEnabled, ReceiveNotifications = true; public string From = "22:00", To = "07:00";
    public string[] Days = []; public long OpenShiftsHour; public string PreferredMethod = "APP";
}
public class Slot { public string DayOfWeek, Type = "AVAILABLE_APPROVED", Start = "00:00", End = "00:00"; public bool AllDay; }
public class Pto { public string Description; public double Amount; }

public class Employee
{
    public long Id; public string Login, Password, FirstName, LastName, Email, Phone, Region = "US", Birthdate;
    public int Role = 2; public bool EmailShown = true, PhoneShown = true, EmailVerified, PhoneVerified, FirstLogin;
    public long[] Positions = []; public string LoginMethod = "EMAIL", Avatar, PushToken;
    public Address Address = new(); public Emergency Emergency = new(); public Notify Notify = new();
    public long Q1 = 1, Q2 = 2; public string A1, A2;
    public List<Pto> Pto = []; public List<Slot> Default = []; public DateTime? DefaultFrom;
    // runtime only
    public string SmsCode; public DateTime SmsSentAt; public int SmsFailures, EmailSends; public HashSet<DateTime> Acknowledged = [];
    public string Name => FirstName + " " + LastName;
    public string AvatarHash => Avatar == null ? null : Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(Convert.FromBase64String(Avatar)))[..16];
}

public class Shift
{
    public long Id, Emp, Pos; public int Day; public string In, Out, Station;
    public DateTime Start, End; public int Status; // ShiftStatus: 0 none, 1 pending, 2 pending swap, 3 pending offer
}
// A shift on offer (1), open (2) or asked for a swap (3); keyed by its shift id. With = the other shift of a swap.
public class ShiftRequest { public long Shift, Creator, With; public int Type; public string Message; public List<long> Requesters = []; }
public class Note { public int Day; public string Subject, Text, Sender; public bool High; public DateTime Date; }

public class Recip { public long Id; public string Type, Name; }
public class Msg { public long Id, From; public string Text; public DateTime At; public int Day; public string Time; }
public class MsgThread
{
    public long Id, From; public string Subject; public bool High; public DateTime? BusinessDate;
    public List<Recip> To = []; public List<Msg> Messages = []; public HashSet<long> Audience = [], UnreadBy = [], InboxArchived = [];
    public bool SentArchived;
}
public class SeedThread { public long From; public string[] To = []; public string Subject, Text, Time = "09:00"; public int Day; public bool High; public int? Business; public long[] ReadBy = []; public List<Msg> Replies = []; }

public class Feedback { public long ShiftId; public long? MetricId, MetricOrder; public string MetricCode; public int? MetricValue; }
public class Worked
{
    public long Id, Emp, Pos; public int Day; public string In, Out, AdjIn, AdjOut, Reason, By; public double Rate, Tips, Sales;
    public DateTime Date; public List<Feedback> Feedback = [];
}
public class Avail { public long Emp; public int Day; public string Start, End, Type; public DateTime From, To; public bool AllDay; }
public class TimeOff
{
    public long Id, Emp; public int From, To; public bool AllDay = true; public string Start = "00:00", End = "00:00", Status = "PENDING", Text;
    public DateTime StartDate, EndDate;
}

public class Seed
{
    public Company Company; public Dictionary<string, bool> UserControls;
    public List<Named> Positions, Regions, AddressCountries, SecurityQuestions; public List<Country> Countries;
    public List<Employee> Employees; public List<Shift> Shifts; public List<ShiftRequest> Requests; public List<Note> Notes;
    public List<SeedThread> Messages; public List<Worked> Worked; public List<Avail> Availability; public List<TimeOff> TimeOff;
}

public class ServerState
{
    public readonly object Sync = new();
    public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public Func<DateTime> Clock = () => DateTime.Now;
    public DateTime Now => Clock();
    public DateTime Today => Now.Date;

    public Company Company; public Dictionary<string, bool> UserControls;
    public List<Named> Positions, Regions, AddressCountries, SecurityQuestions; public List<Country> Countries;
    public List<Employee> Employees; public List<Shift> Shifts; public Dictionary<long, ShiftRequest> Requests = [];
    public List<Note> Notes; public List<MsgThread> Threads = []; public List<Worked> Worked; public List<Avail> Availability;
    public List<TimeOff> TimeOffs; public List<DateTime> BlackoutDates;
    public Dictionary<string, long> Sessions = [];
    long nextId = 90000;
    public long NewId() => ++nextId;

    // ---- switches (in-process only) ----
    /// <summary>The employer's Mobile-tier subscription: off at start, so every login answers EP-0014.</summary>
    public bool MobileSubscription { get; private set; }
    public bool Maintenance { get; private set; }
    public bool UpdateRequired { get; private set; }
    public bool InappropriateAccount { get; private set; }
    public bool SendAllowed { get; private set; } = true;
    /// <summary>Called with the new maintenance value; the host uses it to drop open connections.</summary>
    public event Action<bool> MaintenanceChanged;
    public void SetMobileSubscription(bool on) { lock (Sync) MobileSubscription = on; }
    public void SetMaintenance(bool on) { lock (Sync) Maintenance = on; MaintenanceChanged?.Invoke(on); }
    public void SetUpdateRequired(bool on) { lock (Sync) UpdateRequired = on; }
    public void SetInappropriateAccount(bool on) { lock (Sync) InappropriateAccount = on; }
    public void SetSendAllowed(bool on) { lock (Sync) SendAllowed = on; }
    /// <summary>The last SMS verification code sent to this login (also printed to the console).</summary>
    public string LastSmsCode(string login) { lock (Sync) return Find(login)?.SmsCode; }
    /// <summary>What following the e-mail verification link would do.</summary>
    public void VerifyEmail(string login) { lock (Sync) Find(login).EmailVerified = true; }
    /// <summary>A manager's approval of a shift request: an offered or open shift goes to its first
    /// requester; a swap exchanges the two shifts' employees. False when nothing can be approved.</summary>
    public bool ApproveRequest(long shiftId)
    {
        lock (Sync)
        {
            if (!Requests.TryGetValue(shiftId, out var r)) return false;
            var s = Shift(shiftId);
            if (r.Type == 3) { var w = Shift(r.With); (s.Emp, w.Emp) = (w.Emp, s.Emp); }
            else if (r.Requesters.Count > 0) s.Emp = r.Requesters[0];
            else return false;
            s.Status = 0; Requests.Remove(shiftId);
            return true;
        }
    }

    public Employee Find(string login) => Employees.FirstOrDefault(e =>
        string.Equals(e.Login, login?.Trim(), StringComparison.OrdinalIgnoreCase) || string.Equals(e.Email, login?.Trim(), StringComparison.OrdinalIgnoreCase));
    public Employee Emp(long id) => Employees.FirstOrDefault(e => e.Id == id);
    public Shift Shift(long id) => Shifts.FirstOrDefault(s => s.Id == id);
    public string PosName(long id) => Positions.FirstOrDefault(p => p.Id == id)?.Name;

    public static ServerState Load(string path = null)
    {
        path ??= Path.Combine(AppContext.BaseDirectory, "seed.json");
        string json = File.Exists(path) ? File.ReadAllText(path)
            : new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("seed.json")).ReadToEnd();
        var seed = JsonSerializer.Deserialize<Seed>(json, new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
        return new ServerState(seed);
    }

    public ServerState(Seed seed)
    {
        var today = Today;
        DateTime At(int day, string hm) => today.AddDays(day) + TimeSpan.Parse(hm, Inv);
        Company = seed.Company; UserControls = seed.UserControls; Positions = seed.Positions; Regions = seed.Regions;
        AddressCountries = seed.AddressCountries; SecurityQuestions = seed.SecurityQuestions; Countries = seed.Countries;
        Employees = seed.Employees; Shifts = seed.Shifts; Notes = seed.Notes; Worked = seed.Worked;
        Availability = seed.Availability; TimeOffs = seed.TimeOff;
        BlackoutDates = Company.Blackout.Select(d => today.AddDays(d)).ToList();
        foreach (var s in Shifts)
        {
            s.Start = At(s.Day, s.In); s.End = At(s.Day, s.Out);
            if (s.End <= s.Start) s.End = s.End.AddDays(1);
        }
        foreach (var r in seed.Requests)
        {
            Requests[r.Shift] = r;
            Shift(r.Shift).Status = r.Type == 1 ? 3 : r.Type == 3 ? 2 : 0;
        }
        foreach (var n in Notes) n.Date = today.AddDays(n.Day);
        foreach (var w in Worked) { w.Id = NewId(); w.Date = today.AddDays(w.Day); }
        foreach (var a in Availability)
        {
            a.AllDay = a.Start == null;
            a.From = At(a.Day, a.Start ?? "00:00"); a.To = a.AllDay ? At(a.Day, "23:59") : At(a.Day, a.End);
        }
        foreach (var t in TimeOffs) { t.Id = NewId(); t.StartDate = today.AddDays(t.From); t.EndDate = today.AddDays(t.To); }
        foreach (var m in seed.Messages)
        {
            var t = new MsgThread { Id = NewId(), From = m.From, Subject = m.Subject, High = m.High, BusinessDate = m.Business is int b ? today.AddDays(b) : null };
            foreach (var to in m.To)
            {
                var p = to.Split(':');
                t.To.Add(Group(p[0], p.Length > 1 ? long.Parse(p[1]) : 1));
            }
            t.Audience = t.To.SelectMany(Members).Where(a => a != t.From).ToHashSet();
            t.Messages.Add(new Msg { Id = NewId(), From = m.From, Text = m.Text, At = At(m.Day, m.Time) });
            foreach (var r in m.Replies) t.Messages.Add(new Msg { Id = NewId(), From = r.From, Text = r.Text, At = At(r.Day, r.Time) });
            var everyone = t.Audience.Append(t.From).ToHashSet();
            t.UnreadBy = everyone.Where(a => !m.ReadBy.Contains(a) && t.Messages.Any(x => x.From != a)).ToHashSet();
            Threads.Add(t);
        }
    }

    // ---- message recipients: ALL (id 1), POSITION (100 + id), SUBSTRUCTURE (200 + region id), ACCOUNT (account id) ----
    public IEnumerable<Recip> Groups() =>
        new[] { new Recip { Id = 1, Type = "ALL", Name = "All employees" } }
        .Concat(Regions.Select(r => Group("SUBSTRUCTURE", r.Id)))
        .Concat(Positions.Select(p => Group("POSITION", p.Id)))
        .Concat(Employees.Select(e => Group("ACCOUNT", e.Id)));

    public Recip Group(string type, long id) => type switch
    {
        "ALL" => new Recip { Id = 1, Type = type, Name = "All employees" },
        "POSITION" => new Recip { Id = id >= 100 ? id : 100 + id, Type = type, Name = PosName(id >= 100 ? id - 100 : id) },
        "SUBSTRUCTURE" => new Recip { Id = id >= 200 ? id : 200 + id, Type = type, Name = Regions.First(r => r.Id == (id >= 200 ? id - 200 : id)).Name },
        "ACCOUNT" => new Recip { Id = id, Type = type, Name = Emp(id).Name },
        _ => throw new ArgumentException("unknown recipient type " + type),
    };

    public IEnumerable<long> Members(Recip r) => r.Type switch
    {
        "ALL" => Employees.Select(e => e.Id),
        "POSITION" => Employees.Where(e => e.Positions.Contains(r.Id - 100)).Select(e => e.Id),
        "SUBSTRUCTURE" => Regions.First(x => x.Id == r.Id - 200).Members,
        _ => [r.Id],
    };

    /// <summary>True when the employee has not-available time overlapping the interval.</summary>
    public bool NotAvailable(long emp, DateTime from, DateTime to) =>
        Availability.Any(a => a.Emp == emp && a.Type.StartsWith("NOT_AVAILABLE") && a.From < to && from < a.To);
}
