/*
 * Stores the list of security questions and keeps track of which question fills each numbered
 * answer slot through its Order field. A question with Order 0 fills no slot. Questions are read
 * sorted by their text, one slot is looked up by its number, and saving replaces the whole list.
 */
using Common.DB.Abstract;
using Common.DB.Interfaces;
using NordaTia.DB.Models;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace NordaTia.DB.Concrete
{
    public class SecurityQuestionDBService : BaseDbService
    {
        public SecurityQuestionDBService(IRealmManager realmManager) : base(realmManager)
        {
        }

        public IEnumerable<SecurityQuestionDBModel> GetSecurityQuestions()
        {
            return GetData(realm => realm.All<SecurityQuestionDBModel>().OrderBy(x => x.Text), nameof(GetSecurityQuestions));
        }

        public SecurityQuestionDBModel GetSelectedQuestion(int order)
        {
            // Returns the first question holding this slot number, or null if none does.
            return GetData(realm => realm.All<SecurityQuestionDBModel>().FirstOrDefault(x => x.Order == order), nameof(GetSelectedQuestion));
        }

        public void SelectSecurityQuestion(long id, int order)
        {
            EditData(realm =>
            {
                // The chosen question takes the slot, any other question that held it is reset to
                // 0, and the rest keep their slots. For example, with A in slot 1, choosing B for
                // slot 1 gives B slot 1 and A slot 0.
                realm.All<SecurityQuestionDBModel>().ForEach(x => x.Order = x.Id == id ? order : x.Order == order ? 0 : x.Order);
            }, nameof(SelectSecurityQuestion));
        }

        public void SaveSecurityQuestions(IEnumerable<SecurityQuestionDBModel> questions)
        {
            EditData(realm =>
            {
                // Deleting everything first means slot assignments come only from the saved
                // objects' own Order values.
                realm.RemoveAll<SecurityQuestionDBModel>();

                questions.ForEach(question => realm.Add(question, false));
            }, nameof(SaveSecurityQuestions));
        }
    }
}
