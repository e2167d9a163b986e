// Stands in for the employer's server, which can't be had: the message-center and employee-list
// routes of /json/mobile/. A thread's id doubles as its inbox/sent id; its messages have their own ids.
using static NordaTia.Server.Api;

namespace NordaTia.Server;

public static partial class Routes
{
    public static void MapMessages(WebApplication app)
    {
        Map(app, "GET", "message-center/inbox-messages", c => Ok(new
        {
            messages = InboxOf(c.S, c.Me).OrderByDescending(t => t.Messages[^1].At).Select(t => new
            {
                inboxId = t.Id, sendDateTime = Dt(t.Messages[^1].At), highImportance = t.High, businessDate = Dt(t.BusinessDate),
                subject = t.Subject, senderName = c.S.Emp(t.Messages.LastOrDefault(m => m.From != c.Me.Id)?.From ?? t.From)?.Name,
                read = !t.UnreadBy.Contains(c.Me.Id),
            }).ToList(),
            sendMessageAllowed = c.S.SendAllowed,
        }));
        Map(app, "GET", "message-center/sent-messages", c => Ok(new
        {
            messages = c.S.Threads.Where(t => t.From == c.Me.Id && !t.SentArchived).OrderByDescending(t => t.Messages[0].At).Select(t => new
            {
                sentMessageId = t.Id, sendDateTime = Dt(t.Messages[0].At), highImportance = t.High, businessDate = Dt(t.BusinessDate),
                subject = t.Subject,
                recipients = t.To.Select(r => new
                {
                    recipientGroupId = r.Id, name = r.Name, recipientType = r.Type,
                    read = c.S.Members(r).Where(a => a != t.From).All(a => !t.UnreadBy.Contains(a)),
                }).ToList(),
            }).ToList(),
            sendMessageAllowed = c.S.SendAllowed,
        }));
        Map(app, "GET", "message-center/send-allowed", c => Ok(c.S.SendAllowed));
        Map(app, "GET", "message-center/recipients", c =>
            Ok(c.S.Groups().Where(r => !(r.Type == "ACCOUNT" && r.Id == c.Me.Id)).Select(r => new { recipientGroupId = r.Id, name = r.Name, type = r.Type }).ToList()));
        Map(app, "POST", "message-center/message", c =>
        {
            var S = c.S;
            if (!S.SendAllowed) throw Fail(30, "Sending messages is not allowed");
            var subject = c.Str("subject")?.Trim();
            var text = c.Str("messageText");
            if (string.IsNullOrEmpty(subject) && string.IsNullOrWhiteSpace(text)) throw Fail(400, "A subject or a text is required");
            var to = (c.Body["recipients"]?.AsArray() ?? []).Select(r => S.Group(Call.Str(r, "type"), Call.Long(r, "recipientGroupId") ?? 0)).ToList();
            if (to.Count == 0) throw Fail(400, "No recipients");
            var t = new MsgThread
            {
                Id = S.NewId(), From = c.Me.Id, Subject = subject, High = c.Bool("highImportance"), To = to,
                BusinessDate = Call.Str(c.Body, "businessDate") is { Length: > 0 } bd && bd != "null" ? ParseDate(bd).Date : null,
            };
            t.Audience = to.SelectMany(S.Members).Where(a => a != t.From).ToHashSet();
            t.UnreadBy = [.. t.Audience];
            t.Messages.Add(new Msg { Id = S.NewId(), From = c.Me.Id, Text = text, At = S.Now });
            S.Threads.Add(t);
            return Ok();
        });
        foreach (var box in new[] { "inbox", "sent" })
        {
            bool inbox = box == "inbox";
            Map(app, "GET", $"message-center/{box}-message/{{id:long}}/details", c =>
            {
                var (S, me, t) = (c.S, c.Me, ThreadOf(c, inbox));
                bool replyable = inbox && S.UserControls.GetValueOrDefault("replyEnabled", true);
                return Ok(new
                {
                    inboxMessageIdForReply = replyable ? t.Id : (long?)null, firstMessageBusinessDate = Dt(t.BusinessDate),
                    firstMessageHighImportance = t.High, locationName = S.Company.LocationName, messageSubject = t.Subject,
                    replyMessageEnabled = replyable,
                    firstMessageRecipients = t.To.Select(r => new { recipientId = r.Id, name = r.Name, type = r.Type }).ToList(),
                    userHasAlternativeLocation = false,
                    messages = t.Messages.Select(m => new
                    {
                        inboxMessageId = m.Id, sendDateTime = Dt(m.At), highImportance = t.High, businessDate = Dt(t.BusinessDate),
                        senderName = S.Emp(m.From)?.Name, read = m.From == me.Id || !t.UnreadBy.Contains(me.Id),
                        sentByCurrentUser = m.From == me.Id, messageText = m.Text,
                    }).ToList(),
                });
            });
            Map(app, "POST", $"message-center/{box}-message/{{id:long}}/archive", c =>
            {
                var t = ThreadOf(c, inbox);
                if (inbox) { t.InboxArchived.Add(c.Me.Id); t.UnreadBy.Remove(c.Me.Id); } else t.SentArchived = true;
                return Ok();
            });
            Map(app, "GET", $"message-center/{box}-message/{{id:long}}/recipients", c =>
            {
                var (S, t) = (c.S, ThreadOf(c, inbox));
                return Ok(t.To.SelectMany(r => S.Members(r).Where(a => a != t.From).Select(a => new
                {
                    recipientId = r.Id, accountId = a, employeeName = S.Emp(a)?.Name, read = !t.UnreadBy.Contains(a),
                })).ToList());
            });
        }
        Map(app, "POST", "message-center/inbox-message/{id:long}/reply", c =>
        {
            var (S, me, t) = (c.S, c.Me, ThreadOf(c, true));
            if (!S.UserControls.GetValueOrDefault("replyEnabled", true)) throw Fail(400, "Replies are turned off");
            var text = c.Str("text");
            if (string.IsNullOrWhiteSpace(text)) throw Fail(400, "Empty reply");
            t.Messages.Add(new Msg { Id = S.NewId(), From = me.Id, Text = text, At = S.Now });
            var others = t.Audience.Append(t.From).Where(a => a != me.Id).ToList();
            t.UnreadBy.UnionWith(others);
            t.InboxArchived.ExceptWith(others);
            t.SentArchived = false;
            return Ok();
        });
        Map(app, "POST", "message-center/{id:long}/read-message-thread", c =>
        {
            ThreadOf(c, true).UnreadBy.Remove(c.Me.Id);
            return Ok();
        });

        // ---- employee list ----
        Map(app, "GET", "employee-list", c => Ok(new
        {
            employeeList = c.S.Employees.OrderBy(e => e.LastName).Select(e => EmployeeJson(c.S, e)).ToList(),
            positions = c.S.Positions.Select(p => new { id = p.Id, name = p.Name }).ToList(),
        }));
        Map(app, "POST", "employee-list/user-pic", c => Ok(c.Body.AsArray().Select(x =>
        {
            long id = Call.Long(x, "accountId") ?? 0;
            var e = c.S.Emp(id) ?? throw Fail(400, "Unknown account " + id);
            bool changed = (e.AvatarHash ?? "") != (Call.Str(x, "hash") ?? "");
            return new { accountId = id, hash = e.AvatarHash ?? "", avatar = changed ? e.Avatar : null, changed };
        }).ToList()));
    }

    /// <summary>Threads in the employee's inbox: sent to them, or their own once someone replied.</summary>
    public static IEnumerable<MsgThread> InboxOf(ServerState S, Employee me) => S.Threads.Where(t =>
        !t.InboxArchived.Contains(me.Id) && (t.Audience.Contains(me.Id) || t.From == me.Id && t.Messages.Any(m => m.From != me.Id)));

    /// <summary>The thread named by the route id (a thread id or one of its message ids), if the employee may see it.</summary>
    static MsgThread ThreadOf(Call c, bool inbox)
    {
        long id = c.Id();
        var t = c.S.Threads.FirstOrDefault(x => x.Id == id || x.Messages.Any(m => m.Id == id));
        bool mine = t != null && (inbox ? t.Audience.Contains(c.Me.Id) || t.From == c.Me.Id : t.From == c.Me.Id);
        return mine ? t : throw Fail(400, "No such message");
    }
}
