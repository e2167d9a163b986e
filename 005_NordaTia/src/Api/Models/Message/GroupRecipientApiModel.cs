/*
 * Per-recipient entry pairing a recipient id and an account id with an employee name and a read
 * flag.
 */
namespace NordaTia.Api.Models.Message
{
    public class GroupRecipientApiModel
    {
        public long RecipientId { get; set; }
        public long AccountId { get; set; }
        public string EmployeeName { get; set; }
        public bool Read { get; set; }
    }
}
