using System;

namespace Velterel.Service
{
    public interface IInternetConnection
    {
        void CheckInternetConnection(Action onConnectionFound, Action onConnectionNotFound);
    }
}
