/*
 * A security question's id, text and Order value.
 */
namespace NordaTia.Models.Profile
{
    public class SecuirityQuestionModel
    {
        public long Id { get; set; }

        public string Text { get; set; }

        public int Order { get; set; }
    }
}
