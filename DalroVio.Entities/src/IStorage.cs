/*
 * Loads and stores the implementer either synchronously or through Begin/End asynchronous pairs,
 * each reporting its outcome as a bool.
 */
using System;

namespace DalroVio.Entities
{
    public interface IStorage
    {
        bool Load();
        /// <summary>
        /// Follows the Begin/End pattern: the IAsyncResult returned by BeginLoad is handed to
        /// EndLoad to obtain the result.
        /// </summary>
        IAsyncResult BeginLoad( AsyncCallback callback );
        bool EndLoad( IAsyncResult e );

        bool Store();
        IAsyncResult BeginStore( AsyncCallback callback );
        bool EndStore( IAsyncResult e );
    }
}
