// Stands in for the employer's server, which can't be had: the schedule and available-shift routes
// of /json/mobile/ (offer, take back, swap, pick up, cancel, deny, coworkers, shift notes).
using static NordaTia.Server.Api;

namespace NordaTia.Server;

public static partial class Routes
{
    public static void MapShifts(WebApplication app)
    {
        Map(app, "GET", "schedule", c =>
        {
            var (from, to) = (c.Date("startDate"), c.Date("endDate").AddDays(1));
            return Ok(c.S.Shifts.Where(s => s.Emp == c.Me.Id && s.Start >= from && s.Start < to).OrderBy(s => s.Start)
                .Select(s => ScheduleShift(c.S, s)).ToList());
        });
        Map(app, "GET", "schedule/{id:long}", c => Ok(ScheduleShift(c.S, MyShift(c))));
        Map(app, "GET", "schedule/week", c =>
        {
            var d = c.Date("date").Date;
            var start = d.AddDays(-(((int)d.DayOfWeek - Array.IndexOf(WeekDays, c.S.Company.StartDayOfWeek) + 7) % 7));
            return Ok(new { start = Dt(start), end = Dt(start.AddDays(6)) });
        });
        Map(app, "POST", "schedule/{id:long}/offer", c =>
        {
            var s = MyShift(c);
            if (s.Status != 0 || s.Start <= c.S.Now) throw Fail(301, "The schedule has changed");
            c.S.Requests[s.Id] = new ShiftRequest { Shift = s.Id, Type = 1, Creator = c.Me.Id, Message = c.Str("message") };
            s.Status = 3;
            return Ok();
        });
        Map(app, "POST", "schedule/{id:long}/take-back", c =>
        {
            var s = MyShift(c);
            if (s.Status is not (2 or 3) || !c.S.Requests.Remove(s.Id)) throw Fail(311, "Your schedule has changed");
            s.Status = 0;
            return Ok();
        });
        Map(app, "GET", "schedule/{id:long}/swap/employees", c =>
        {
            var (S, s) = (c.S, MyShift(c));
            return Ok(S.Employees.Where(e => e.Id != c.Me.Id).Select(e => new
            {
                employeeId = e.Id, firstName = e.FirstName, lastName = e.LastName,
                hasOverlappingNotAvailableTime = S.NotAvailable(e.Id, s.Start, s.End),
                shiftsCount = (long)Swappable(S, e.Id).Count(),
            }).Where(x => x.shiftsCount > 0).ToList());
        });
        Map(app, "GET", "schedule/{id:long}/swap/employees/{emp:long}/shifts", c =>
        {
            var (S, mine) = (c.S, MyShift(c));
            var (from, to) = (c.Date("startDate"), c.Date("endDate").AddDays(1));
            return Ok(Swappable(S, c.Id("emp")).Where(s => s.Start >= from && s.Start < to).Select(s =>
            {
                var d = ShiftBase(S, s);
                d["scheduleShiftId"] = s.Id;
                d["overlapsWithNotAvailableTime"] = S.NotAvailable(c.Me.Id, s.Start, s.End);
                return d;
            }).ToList());
        });
        Map(app, "POST", "schedule/swap", c =>
        {
            var S = c.S;
            var mine = S.Shift(Call.Long(c.Body, "initiatorScheduleShiftId") ?? 0);
            var theirs = S.Shift(Call.Long(c.Body, "recipientScheduleShiftId") ?? 0);
            if (mine == null || mine.Emp != c.Me.Id || mine.Status != 0 || mine.Start <= S.Now) throw Fail(301, "The schedule has changed");
            if (theirs == null || theirs.Emp == 0 || theirs.Emp == c.Me.Id || theirs.Status != 0 || theirs.Start <= S.Now) throw Fail(302, "The schedule has changed");
            S.Requests[mine.Id] = new ShiftRequest { Shift = mine.Id, Type = 3, Creator = c.Me.Id, With = theirs.Id, Message = c.Str("message") };
            mine.Status = 2;
            return Ok();
        });
        Map(app, "GET", "schedule/{id:long}/coworkers/assigned", c => Ok(Coworkers(c.S, c.Me, MyShift(c))));
        Map(app, "GET", "schedule/notes/{date}", c => Ok(NotesOn(c.S, c.Date("date"))));

        // ---- available shifts ----
        Map(app, "GET", "available-shift", c =>
        {
            var (from, to) = (c.Date("startDate"), c.Date("endDate").AddDays(1));
            return Ok(AvailableFor(c.S, c.Me).Where(r => c.S.Shift(r.Shift).Start >= from && c.S.Shift(r.Shift).Start < to)
                .OrderBy(r => c.S.Shift(r.Shift).Start).Select(r => AvailableShift(c.S, c.Me, r)).ToList());
        });
        Map(app, "GET", "available-shift/{id:long}/shift-request", c =>
        {
            var r = Available(c);
            var d = AvailableShift(c.S, c.Me, r);
            var creator = c.S.Emp(r.Creator) ?? c.S.Employees.FirstOrDefault(e => e.Role == 1);
            d["creatorFirstName"] = creator?.FirstName ?? "";
            d["creatorLastName"] = creator?.LastName ?? "";
            return Ok(d);
        });
        Map(app, "POST", "available-shift/{id:long}/pick-up", c =>
        {
            var r = Available(c);
            if (r.Requesters.Contains(c.Me.Id)) throw Fail(305, "The schedule has changed");
            r.Requesters.Add(c.Me.Id);
            return Ok();
        });
        Map(app, "POST", "available-shift/{id:long}/cancel-pick-up-request", c =>
        {
            if (!Available(c).Requesters.Remove(c.Me.Id)) throw Fail(306, "The schedule has changed");
            return Ok();
        });
        Map(app, "POST", "available-shift/{id:long}/deny-swap-request", c =>
        {
            var r = Available(c);
            if (r.Type != 3) throw Fail(307, "The schedule has changed");
            c.S.Requests.Remove(r.Shift);
            c.S.Shift(r.Shift).Status = 0;
            return Ok();
        });
        Map(app, "GET", "available-shift/{id:long}/coworkers", c => Ok(Coworkers(c.S, c.Me, c.S.Shift(Available(c).Shift))));
        Map(app, "GET", "available-shift/notes/{date}", c => Ok(NotesOn(c.S, c.Date("date"))));
    }

    static Shift MyShift(Call c) =>
        c.S.Shift(c.Id()) is Shift s && s.Emp == c.Me.Id ? s : throw Fail(313, "Your schedule has changed");

    /// <summary>Requests the employee may act on: others' offers, open shifts, and swaps asked of them.</summary>
    public static IEnumerable<ShiftRequest> AvailableFor(ServerState S, Employee me) => S.Requests.Values.Where(r =>
        S.Shift(r.Shift).End > S.Now &&
        (r.Type == 1 && r.Creator != me.Id || r.Type == 2 || r.Type == 3 && S.Shift(r.With)?.Emp == me.Id));

    static ShiftRequest Available(Call c) =>
        AvailableFor(c.S, c.Me).FirstOrDefault(r => r.Shift == c.Id()) ?? throw Fail(308, "The schedule has changed");

    static IEnumerable<Shift> Swappable(ServerState S, long emp) =>
        S.Shifts.Where(s => s.Emp == emp && s.Status == 0 && s.Start > S.Now).OrderBy(s => s.Start);

    public static Dictionary<string, object> ShiftBase(ServerState S, Shift s) => new()
    {
        ["locationId"] = S.Company.LocationId.ToString(), ["locationName"] = S.Company.LocationName,
        ["positionName"] = S.PosName(s.Pos), ["stationName"] = s.Station, ["hours"] = Math.Round((s.End - s.Start).TotalHours, 2),
        ["hasShiftNotes"] = S.Notes.Any(n => n.Date == s.Start.Date), ["shiftStartDate"] = Dt(s.Start.Date),
        ["inTime"] = Dt(s.Start), ["outTime"] = Dt(s.End),
    };

    public static Dictionary<string, object> ScheduleShift(ServerState S, Shift s)
    {
        var d = ShiftBase(S, s);
        bool future = s.Start > S.Now;
        d["scheduleShiftId"] = s.Id; d["employeeId"] = s.Emp;
        d["displayOfferButton"] = future && s.Status == 0; d["displaySwapButton"] = future && s.Status == 0;
        d["displayTakeBackButton"] = s.Status is 2 or 3; d["pendingStatus"] = s.Status;
        return d;
    }

    static Dictionary<string, object> AvailableShift(ServerState S, Employee me, ShiftRequest r)
    {
        var s = S.Shift(r.Shift);
        var d = ShiftBase(S, s);
        bool asked = r.Requesters.Contains(me.Id);
        d["id"] = s.Id; d["displayCancelBtn"] = asked; d["displayDenyBtn"] = r.Type == 3 && !asked; d["displayPickupBtn"] = !asked;
        d["message"] = r.Message; d["overridesNaAvailability"] = S.NotAvailable(me.Id, s.Start, s.End); d["shiftRequestType"] = r.Type;
        if (r.Type == 3 && S.Shift(r.With) is Shift w) { var x = ShiftBase(S, w); x["id"] = w.Id; d["swapInfo"] = x; }
        return d;
    }

    static object Coworkers(ServerState S, Employee me, Shift s)
    {
        var sameDay = S.Shifts.Where(x => x.Start.Date == s.Start.Date && x.Emp != 0 && x.Id != s.Id).ToList();
        return new
        {
            notScheduledCoworkers = S.Employees.Where(e => e.Id != me.Id && e.Id != s.Emp && sameDay.All(x => x.Emp != e.Id)).Select(e =>
            {
                var d = EmployeeJson(S, e);
                d["overridesNAAvailability"] = S.NotAvailable(e.Id, s.Start, s.End); d["primaryLocation"] = true;
                return d;
            }).ToList(),
            shifts = sameDay.OrderBy(x => x.Start).Select(x => new
            {
                employeeName = S.Emp(x.Emp)?.Name, inTime = Dt(x.Start), outTime = Dt(x.End), locationName = S.Company.LocationName,
                positionName = S.PosName(x.Pos), scheduleShiftId = x.Id, stationName = x.Station,
            }).ToList(),
        };
    }

    public static Dictionary<string, object> EmployeeJson(ServerState S, Employee e) => new()
    {
        ["accountId"] = e.Id, ["email"] = e.EmailShown ? e.Email : null, ["employeeName"] = e.Name,
        ["phoneNumber"] = e.PhoneShown ? e.Phone : null, ["primaryLocationName"] = S.Company.LocationName,
        ["positions"] = e.Positions.Select((p, i) => new { id = p, name = S.PosName(p), primary = i == 0 }).ToList(),
    };

    static object NotesOn(ServerState S, DateTime date) => S.Notes.Where(n => n.Date == date.Date).Select(n => new
    {
        businessDate = D(n.Date), highImportance = n.High, locationName = S.Company.LocationName, messageText = n.Text,
        sendDateTime = Dt(n.Date.AddHours(6)), senderName = n.Sender, subject = n.Subject,
    }).ToList();
}
