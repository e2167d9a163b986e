/*
 * Declares two ways to clear local storage: skipping the given types, or with or without users.
 */
using System.Collections.Generic;

namespace Common.DB.Interfaces
{
    public interface IDBManager
    {
        void ClearStorage(IEnumerable<System.Type> ignoredClasses);

        void ClearStorage(bool withUsers);
    }
}
