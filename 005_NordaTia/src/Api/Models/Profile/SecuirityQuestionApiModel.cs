/*
 * Security question given as an id and its text.
 */
namespace NordaTia.Api.Models.Profile
{
    public class SecuirityQuestionApiModel
    {
        public long Id { get; set; }
        public string Text { get; set; }
    }
}
