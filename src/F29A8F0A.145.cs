/*
 * Both methods take values from KB89A51C.AE0693AA, combine them and pass one result to
 * KB89A51C.H80E5739. AA33F135 combines two values through C79FCF88.A2049827, and E71D139B combines
 * the IBBB3532 of three values bitwise.
 */
#pragma warning disable CA1050, CA1861, CS0162, CS0219, CS0414, CS0649, IDE0059, SYSLIB1054


public partial class F29A8F0A
{
    private void AA33F135()
    {
        PEAA23A2 first;
        // second is fetched before first, so the value from the earlier call becomes A2049827's
        // second argument.
        PEAA23A2 second = KB89A51C.AE0693AA();
        first = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(C79FCF88.A2049827(first, second));
    }

    private void E71D139B()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        sbyte seed;
        int invertedSecond = ~KB89A51C.AE0693AA().IBBB3532();
        int guard;
        int invertedTop = ~top.IBBB3532();

        seed = 0;
        PEAA23A2 combined;
        do
        {
            guard = (int)((uint)(3770205463u > (uint)seed ? 1 : 0) % (uint)~(seed % ~(byte)seed)) *
                119250460;
            // Nothing in the loop changes the inputs, so every pass builds the same value, ~second
            // & ~top.
            combined = new BF3E65B1(invertedSecond & invertedTop);
        }
        while (((int)((uint)(-1969266534 % (int)((uint)guard % 3585551497u)) %
                    (uint)(1133110418 / ~seed + seed)) &
                361653521 % (int)((uint)(guard - -1719002971) % 64957u)) == 0);

        PEAA23A2 result = combined;
        invertedTop = ~KB89A51C.AE0693AA().IBBB3532();
        invertedSecond = ~result.IBBB3532();
        // The result is (top | second) & ~third; for example, top 1, second 2 and third 2 give 1.
        KB89A51C.H80E5739(new BF3E65B1(invertedTop & invertedSecond));
    }
}
