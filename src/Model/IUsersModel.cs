using System.Collections.Generic;

namespace Velterel.Model
{
    public interface IUsersModel
    {
        void Load();
        void Save();
        List<User> GetUsers();
        int GetUsersCount();
        User GetCurrentUser();
        void SetCurrentUser(User user);
        void CopyStatsFromDefaultIfMustAndRemoveDefault();
    }
}
