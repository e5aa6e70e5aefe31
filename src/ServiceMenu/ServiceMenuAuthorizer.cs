/*
 * LockedUntil starts at DateTime.MinValue, so nothing is locked until the third failure sets it.
 */
using System;

namespace Dispatcher.ServiceMenu
{
    /// <summary>
    /// Checks the technician's PIN; three wrong PINs in a row lock the login for a while.
    /// </summary>
    public class ServiceMenuAuthorizer
    {
        public const int MaxAttempts = 3;
        public static readonly TimeSpan LockTime = TimeSpan.FromMinutes(5);
        private int failures;

        public DateTime LockedUntil { get; private set; }

        public bool IsLoginLocked()
        {
            return DateTime.Now < LockedUntil;
        }

        public bool TryLogin(string pin, string expectedPin)
        {
            // While locked, even the right PIN is refused, and the attempt is not counted.
            if (IsLoginLocked())
                return false;
            // An empty or null expected PIN never matches, so an unset setting cannot be passed
            // with an empty field.
            if (!string.IsNullOrEmpty(expectedPin) && pin == expectedPin)
            {
                failures = 0;
                return true;
            }
            if (++failures >= MaxAttempts)
            {
                // The counter restarts, so once the lock ends, three more wrong PINs are needed to
                // lock again.
                failures = 0;
                LockedUntil = DateTime.Now + LockTime;
            }
            return false;
        }
    }
}
