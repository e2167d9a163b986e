// Stands in for the employer's server, which can't be had: the my-shifts-worked and my-time routes
// of /json/mobile/ (worked hours and feedback, calendar, availability, default availability, time off).
using System.Text.Json.Nodes;
using static NordaTia.Server.Api;

namespace NordaTia.Server;

public static partial class Routes
{
    static readonly string[] Metrics = ["SHIFT", "TEAM", "MANAGER"];

    public static void MapTime(WebApplication app)
    {
        Map(app, "GET", "my-shifts-worked", c =>
        {
            var (S, me) = (c.S, c.Me);
            var (from, to) = (c.Date("startDate").Date, c.Date("endDate").Date);
            var days = S.Worked.Where(w => w.Emp == me.Id && w.Date >= from && w.Date <= to).GroupBy(w => w.Date).OrderBy(g => g.Key).Select(g =>
            {
                double orig = g.Sum(w => Hours(w, false)), adj = g.Sum(w => Hours(w, true));
                bool adjusted = g.Any(w => w.AdjIn != null), ack = me.Acknowledged.Contains(g.Key);
                return new
                {
                    adjustedTotalHours = adj, hoursWereAdjusted = adjusted, adjustmentAcknowledged = ack, eligibleForAcknowledge = adjusted && !ack,
                    laborActualListByLocation = new[] { new
                    {
                        locationName = S.Company.LocationName,
                        laborActualShifts = g.Select(w => WorkedJson(S, w)).ToList(),
                        supplementalWages = g.Where(w => w.Tips > 0).Select(w => new
                        {
                            description = "Tip share", hours = (double?)null, laborActualShiftId = w.Id, locationName = S.Company.LocationName,
                            lumpSum = (double?)w.Tips, positionName = S.PosName(w.Pos),
                        }).ToList(),
                    } },
                    laborDate = Dt(g.Key), originalTotalHours = orig, variance = Math.Round(adj - orig, 2),
                };
            }).ToList();
            return Ok(new { totalHours = days.Sum(d => d.adjustedTotalHours), days });
        });
        Map(app, "POST", "my-shifts-worked/feedback", c =>
        {
            foreach (var f in c.Body.AsArray())
            {
                long shiftId = Call.Long(f, "shiftId") ?? 0, metric = Call.Long(f, "metricId") ?? 0;
                var w = c.S.Worked.FirstOrDefault(x => x.Id == shiftId && x.Emp == c.Me.Id) ?? throw Fail(400, "Unknown worked shift " + shiftId);
                var m = w.Feedback.FirstOrDefault(x => x.MetricId == metric) ?? throw Fail(400, "Unknown metric " + metric);
                m.MetricValue = Call.Long(f, "metricValue") is long v ? (int)v : null;
            }
            return Ok();
        });
        Map(app, "POST", "my-shifts-worked/review", c =>
        {
            foreach (var d in c.Body["laborDates"]?.AsArray() ?? [])
            {
                var date = ParseDate(d.GetValue<string>()).Date;
                if (!c.S.Worked.Any(w => w.Emp == c.Me.Id && w.Date == date && w.AdjIn != null)) throw Fail(400, "Nothing to acknowledge on " + D(date));
                c.Me.Acknowledged.Add(date);
            }
            return Ok();
        });

        // ---- calendar and availability ----
        Map(app, "GET", "my-time/calendar/{month}", c =>
        {
            var (S, me) = (c.S, c.Me);
            var first = ParseDate(c.Route("month") + "-01");
            var days = Enumerable.Range(0, DateTime.DaysInMonth(first.Year, first.Month)).Select(i => first.AddDays(i)).Select(d =>
            {
                bool blackout = S.BlackoutDates.Contains(d), editable = d >= S.Today;
                var avail = S.Availability.Where(a => a.Emp == me.Id && a.From.Date == d).OrderBy(a => a.From).ToList();
                return new
                {
                    date = Dt(d), dayBlackout = blackout, dayEditable = editable, showAddAvailableTimeBtn = editable && !blackout && avail.Any(a => a.Type == "NOT_AVAILABLE_APPROVED"),
                    showAddTimeOffBtn = editable && !blackout, wholeDayAvailabilityType = avail.FirstOrDefault(a => a.AllDay)?.Type,
                    availabilities = avail.Select(a => new
                    {
                        allDay = a.AllDay, startDateTime = Dt(a.From), endDateTime = Dt(a.To), requestInThePast = a.To < S.Now,
                        availabilityType = a.Type, showCancelBtn = a.From > S.Now,
                    }).ToList(),
                    shifts = S.Shifts.Where(s => s.Emp == me.Id && s.Start.Date == d).OrderBy(s => s.Start).Select(s => ScheduleShift(S, s)).ToList(),
                    timeOffs = S.TimeOffs.Where(t => t.Emp == me.Id && t.StartDate <= d && d <= t.EndDate && t.Status is "PENDING" or "APPROVED")
                        .Select(t => TimeOffJson(S, t)).ToList(),
                };
            }).ToList();
            return Ok(new { dayDetails = days, locationDateTime = Dt(S.Now), startDayOfWeek = S.Company.StartDayOfWeek });
        });
        Map(app, "POST", "my-time/calendar/add-available-time", c =>
        {
            var (S, me) = (c.S, c.Me);
            var (from, to) = (ParseDate(c.Str("startTime")), ParseDate(c.Str("endTime")));
            if (to <= from || from.Date < S.Today) throw Fail(400, "Invalid time range");
            if (S.BlackoutDates.Contains(from.Date)) throw Fail(400, "The day is a blackout date");
            const string type = "AVAILABLE_PENDING";
            S.Availability.RemoveAll(a => a.Emp == me.Id && a.From < to && from < a.To && a.Type.EndsWith("PENDING"));
            S.Availability.Add(new Avail
            {
                Emp = me.Id, From = from, To = to, Type = type, AllDay = from.TimeOfDay == TimeSpan.Zero && to - from >= TimeSpan.FromMinutes(1439),
            });
            return Ok();
        });
        Map(app, "POST", "my-time/calendar/cancel-availability", c =>
        {
            var (S, me) = (c.S, c.Me);
            var (from, to) = (ParseDate(c.Str("startTime")), ParseDate(c.Str("endTime")));
            static DateTime Min(DateTime d) => d.AddTicks(-(d.Ticks % TimeSpan.TicksPerMinute));
            if (S.Availability.RemoveAll(a => a.Emp == me.Id && Min(a.From) == Min(from) && Min(a.To) == Min(to)) == 0) throw Fail(400, "No such availability");
            return Ok();
        });

        // ---- time off ----
        Map(app, "GET", "my-time/time-off/overview", c => Ok(new
        {
            timeOffList = c.S.TimeOffs.Where(t => t.Emp == c.Me.Id).OrderByDescending(t => t.StartDate).Select(t => TimeOffJson(c.S, t)).ToList(),
            ptoBalanceList = c.Me.Pto.Select(p => new { amount = p.Amount, description = p.Description }).ToList(),
            locationDateTime = Dt(c.S.Now),
        }));
        Map(app, "POST", "my-time/time-off/{id:long}/cancel", c =>
        {
            var t = c.S.TimeOffs.FirstOrDefault(x => x.Id == c.Id() && x.Emp == c.Me.Id) ?? throw Fail(400, "No such request");
            t.Status = t.Status switch
            {
                "PENDING" => "CANCELLED",
                "APPROVED" when t.EndDate >= c.S.Today => "APPROVED_CANCELLED",
                _ => throw Fail(400, "The request can't be cancelled"),
            };
            return Ok(new { statusAfterCancelAction = t.Status });
        });
        Map(app, "POST", "my-time/time-off/submit-request", c =>
        {
            var (S, me) = (c.S, c.Me);
            bool allDay = c.Bool("allDay");
            var t = new TimeOff
            {
                Id = S.NewId(), Emp = me.Id, AllDay = allDay, StartDate = ParseDate(c.Str("startDate")).Date, EndDate = ParseDate(c.Str("endDate")).Date,
                Start = allDay ? "00:00" : Hm(DateTime.Today + ParseHm(c.Str("startTime"))), End = allDay ? "00:00" : Hm(DateTime.Today + ParseHm(c.Str("endTime"))),
                Text = c.Str("message"), Status = "PENDING",
            };
            var (from, to) = Span(t);
            if (to <= from || t.StartDate < S.Today) throw Fail(400, "Invalid time range");
            var blackout = S.BlackoutDates.Where(d => d >= t.StartDate && d <= t.EndDate).ToList();
            bool onShift = S.Shifts.Any(s => s.Emp == me.Id && s.Start < to && from < s.End);
            bool afterMax = t.EndDate > S.Today.AddDays(S.Company.MaxRequestDays);
            if (blackout.Count == 0 && !onShift && !afterMax) S.TimeOffs.Add(t);
            return Ok(new
            {
                blackoutIntervals = blackout.Select(d => new { startDateTime = Dt(d), endDateTime = Dt(d.AddDays(1).AddMinutes(-1)) }).ToList(),
                requestFallsOnBlackoutDate = blackout.Count > 0, requestFallsOnExistingShift = onShift, requestIntervalAfterMaxDate = afterMax,
            });
        });

        // ---- default availability ----
        Map(app, "GET", "my-time/default-availability", c =>
        {
            var (S, me) = (c.S, c.Me);
            int start = Array.IndexOf(WeekDays, S.Company.StartDayOfWeek);
            var nextWeek = S.Today.AddDays((start - (int)S.Today.DayOfWeek + 7) % 7);
            if (nextWeek == S.Today) nextWeek = nextWeek.AddDays(7);
            return Ok(new
            {
                allowedWeekStartDates = Enumerable.Range(0, 4).Select(i => Dt(nextWeek.AddDays(7 * i))).ToList(),
                availabilityStartDate = Dt(me.DefaultFrom),
                days = Enumerable.Range(0, 7).Select(i => WeekDays[(start + i) % 7]).Select(d => DayJson(d, me.Default.Where(x => x.DayOfWeek == d))).ToList(),
                startDayOfWeek = S.Company.StartDayOfWeek,
            });
        });
        Map(app, "POST", "my-time/default-availability/calculate-with-pending-for-day", c =>
        {
            var current = (c.Body["currentAvailabilitiesList"]?.AsArray() ?? []).Select(SlotOf).ToList();
            var added = SlotOf(c.Body["newPendingAvailability"]);
            return Ok(DayJson(added.DayOfWeek, Merge(current.Where(x => x.DayOfWeek == added.DayOfWeek), added)));
        });
        Map(app, "POST", "my-time/default-availability", c =>
        {
            var (S, me) = (c.S, c.Me);
            var slots = (c.Body["availabilitiesForWeek"]?.AsArray() ?? []).Select(SlotOf).ToList();
            var from = ParseDate(c.Str("availabilityStartDate")).Date;
            if (from < S.Today) throw Fail(400, "The start date is in the past");
            me.Default = slots; me.DefaultFrom = from;
            bool conflict = S.Shifts.Any(s => s.Emp == me.Id && s.Start >= from && slots.Any(x =>
                x.DayOfWeek == WeekDays[(int)s.Start.DayOfWeek] && x.Type.StartsWith("NOT_AVAILABLE") &&
                (x.AllDay || s.Start.TimeOfDay < ParseHm(x.End) && ParseHm(x.Start) < s.End.TimeOfDay)));
            return Ok(new { availabilityInConflictWithShift = conflict ? "true" : "false" });
        });
    }

    static double Hours(Worked w, bool adjusted)
    {
        var (i, o) = adjusted && w.AdjIn != null ? (w.AdjIn, w.AdjOut) : (w.In, w.Out);
        var h = (ParseHm(o) - ParseHm(i)).TotalHours;
        return Math.Round(h < 0 ? h + 24 : h, 2);
    }

    static object WorkedJson(ServerState S, Worked w)
    {
        DateTime At(string hm) => w.Date + ParseHm(hm);
        bool adj = w.AdjIn != null, eligible = w.Date >= S.Today.AddDays(-14);
        if (w.Feedback.Count == 0)
            w.Feedback = Metrics.Select((m, i) => new Feedback { ShiftId = w.Id, MetricCode = m, MetricId = i + 1, MetricOrder = i + 1 }).ToList();
        return new
        {
            id = w.Id, adjustedBy = adj ? w.By : null, adjustedCashSales = adj ? w.Sales : (double?)null, adjustedCashTips = adj ? w.Tips : (double?)null,
            adjustedHours = adj ? Hours(w, true) : (double?)null, adjustedInTime = adj ? Dt(At(w.AdjIn)) : null,
            adjustedMinutes = adj ? Math.Round(Hours(w, true) * 60) : (double?)null, adjustedOutTime = adj ? Dt(At(w.AdjOut)) : null,
            adjustedPayRate = adj ? w.Rate : (double?)null, adjustedPosition = adj ? S.PosName(w.Pos) : null, adjustedShiftType = adj ? "Regular" : null,
            adjustmentReason = adj ? w.Reason : null,
            feedback = w.Feedback.Select(f => new { metricCode = f.MetricCode, metricId = f.MetricId, metricOrder = f.MetricOrder, metricValue = f.MetricValue, shiftId = f.ShiftId }).ToList(),
            locationDateTime = Dt(S.Now), locationName = S.Company.LocationName,
            originalCashSales = w.Sales, originalCashTips = w.Tips, originalHours = Hours(w, false), originalInTime = Dt(At(w.In)), originalOutTime = Dt(At(w.Out)),
            originalPayRate = w.Rate, originalPosition = S.PosName(w.Pos), originalShiftType = "Regular", shiftAdjusted = adj,
            eligibleForFeedBack = eligible, showFeedBackButton = eligible && S.UserControls.GetValueOrDefault("feedbackEnabled", true),
        };
    }

    static (DateTime from, DateTime to) Span(TimeOff t) => t.AllDay
        ? (t.StartDate, t.EndDate.AddDays(1))
        : (t.StartDate + ParseHm(t.Start), t.EndDate + ParseHm(t.End));

    static object TimeOffJson(ServerState S, TimeOff t) => new
    {
        timeOffRequestId = t.Id, allDay = t.AllDay, descriptionText = t.Text, startDate = Dt(t.StartDate), startTime = t.Start,
        endDate = Dt(t.EndDate), endTime = t.End, requestInThePast = Span(t).to <= S.Now,
        requestStatusName = t.Status switch { "PENDING" => "Pending", "APPROVED" => "Approved", "DENIED" => "Denied", "CANCELLED" => "Cancelled", "APPROVED_CANCELLED" => "Approved, cancelled", _ => t.Status },
        requestStatusType = t.Status, showCancelBtn = t.Status is "PENDING" or "APPROVED" && Span(t).to > S.Now,
    };

    static Slot SlotOf(JsonNode n)
    {
        var s = new Slot
        {
            DayOfWeek = Call.Str(n, "dayOfWeek"), AllDay = Call.Bool(n, "allDay"), Type = Call.Str(n, "availabilityType") ?? "AVAILABLE_PENDING",
            Start = Call.Str(n, "startTime") ?? "00:00", End = Call.Str(n, "endTime") ?? "00:00",
        };
        if (!WeekDays.Contains(s.DayOfWeek)) throw Fail(400, "Unknown day " + s.DayOfWeek);
        ParseHm(s.Start); ParseHm(s.End);
        return s;
    }

    /// <summary>A day without slots is available all day.</summary>
    static object DayJson(string day, IEnumerable<Slot> slots) => new
    {
        availabilitiesForDay = slots.DefaultIfEmpty(new Slot { DayOfWeek = day, AllDay = true }).OrderBy(x => x.Start).Select(x => new { allDay = x.AllDay, availabilityType = x.Type, dayOfWeek = x.DayOfWeek, startTime = x.Start, endTime = x.End }).ToList(),
        dayOfWeek = day,
    };

    /// <summary>The day's slots with the new pending one laid over them: parts it covers are cut away.</summary>
    static List<Slot> Merge(IEnumerable<Slot> current, Slot added)
    {
        TimeSpan S(Slot x) => x.AllDay ? TimeSpan.Zero : ParseHm(x.Start);
        TimeSpan E(Slot x) => x.AllDay || x.End == "00:00" ? TimeSpan.FromDays(1) : ParseHm(x.End);
        string H(TimeSpan t) => t >= TimeSpan.FromDays(1) ? "00:00" : t.ToString(@"hh\:mm");
        var result = new List<Slot>();
        foreach (var x in current)
        {
            if (E(x) <= S(added) || E(added) <= S(x)) { result.Add(x); continue; }
            if (S(x) < S(added)) result.Add(new Slot { DayOfWeek = x.DayOfWeek, Type = x.Type, Start = H(S(x)), End = H(S(added)) });
            if (E(added) < E(x)) result.Add(new Slot { DayOfWeek = x.DayOfWeek, Type = x.Type, Start = H(E(added)), End = H(E(x)) });
        }
        result.Add(added);
        return result;
    }
}
