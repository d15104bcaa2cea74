/*
 * Takes two values from KB89A51C.AE0693AA, combines them with G430389D.DAAA6B31 and passes the
 * result to KB89A51C.H80E5739.
 */
#nullable disable
using System.Net.Sockets;

public partial class F29A8F0A
{
    void A22E8290()
    {
        PEAA23A2 left;
        // Fetched before left, so the earlier call's result becomes the second argument to
        // DAAA6B31.
        PEAA23A2 right = KB89A51C.AE0693AA();
        sbyte seed = 6;
        // The condition is 62625137 <= (6 >>> 12), which is 0, so it is false and the body runs
        // exactly once.
        do
        {
            left = KB89A51C.AE0693AA();
        }
        while (((seed ^ 62625143) <= (seed >>> ((seed - -seed)))));
        KB89A51C.H80E5739(G430389D.DAAA6B31(left, right));
    }

}
