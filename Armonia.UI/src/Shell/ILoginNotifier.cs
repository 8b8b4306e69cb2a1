/*
 * Raises a separate event for a successful login and for a successful logout.
 */
using System;

namespace Armonia.UI.Shell
{
    public interface ILoginNotifier
    {
        event EventHandler LoginSucceded;
        event EventHandler LogoutSucceded;
    }
}
