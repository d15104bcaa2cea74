/*
 * License kinds numbered from 1, so default zero is unnamed.
 */
using System.Security.Cryptography;
using KeyValidationKit;
using KeyValidationKit.Server;

namespace Operations;

public enum LicenseType
{
    Subscription = 1,
    OneTime = 2,
    TimeLimited = 3,
    TUNER = 4
}
