/*
 * Builds an E189C284 from I.O49ED917() and this, then takes a fresh value from KB89A51C.AE0693AA
 * and passes it to that object's HCA004A9. The arithmetic guards always hold.
 */
using System.IO.Compression;
using System.IdentityModel.Tokens.Jwt;
using Duende.IdentityModel.Client;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System.Net.Http;

public partial class F29A8F0A
{
    private void L80361BC()
    {
        var I = KB89A51C.AE0693AA();
        ushort I1 = 62955;
        // I1 / I1 is 1, and shifting it right leaves 0, so I2 is ~0, which is -1.
        int I2 = ~(I1 / I1 >>> 1 >>> 22);
        short I3 = default;
        PEAA23A2 R = default;
        // The left side falls between -30 and -1. On the right, I1 << -1 shifts by 31 and gives
        // int.MinValue, whose masked count is 0, so the right side is 62955 and R is always set.
        if ((-230831335 | -(I1 >>> I1)) + (ushort)((uint)(-1802936699 | I2) % (uint)I2) <= I1 << (I1 << I2))
        {
            R = new E189C284(I.O49ED917(), this);
            I3 = (short)(I2 % (int)~(4272697257u / (uint)I2));
        }

        var I0 = (short)((-(I1 - I3) ^ (int)((uint)I2 / I1)) * ((I3 - -846015824 * I2) * 1728964496));
        // I0 works out to -20224. The right side is 3 & -73, which is 3, so this branch also runs,
        // and R is already set when it does.
        if (-I0 > (1434716732 / (I1 | 387175204) >> I0 / -332136520 * (I2 >>> 6) & -73))
        {
            var target = R;
            I = KB89A51C.AE0693AA();
            target.HCA004A9(I);
        }

    }
}
