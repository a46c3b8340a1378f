/*
 * Delegate type that starts a password change, given the handler that receives its completion
 * event data.
 */
using System;

namespace MeltaZo.CESecure.EncryptoController
{
    using MeltaZo.CESecure.EncryptoData;

    public delegate void ChangePasswordInitiate(EventHandler<ChangePasswordCompleteEventArgs> callback);
}
