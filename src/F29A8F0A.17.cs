/*
 * Moves wrapped PEAA23A2 values between operand reads from AD004B06 and KB89A51C. E911F685 takes
 * two values from KB89A51C and pairs them, converts pairs and a byte operand to types obtained
 * through I6BBFA37, and stores the results into numbered KB89A51C slots. HABF9F9E reads one long
 * and hands it to KB89A51C.H80E5739 wrapped in G430389D.
 */
using System;

public partial class F29A8F0A
{
    private void E911F685()
    {
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 second = KB89A51C.AE0693AA();
        // The pair joins the second value's O49ED917 with the first value's IBBB3532, the reverse
        // of the order in which they were taken.
        F29A8F0A.PEAA23A2 pair = new F29A8F0A.F02C610C(second.O49ED917(), first.IBBB3532());
        F29A8F0A.PEAA23A2 pairCopy = pair.AC13D431();
        F29A8F0A.PEAA23A2 pairType = new F29A8F0A.D6292AA6(I6BBFA37(AD004B06.D7B97530()));
        F29A8F0A.PEAA23A2 convertedPair = pairCopy.A681AA88((Type)pairType.O49ED917());
        KB89A51C.L89DBB34(0, convertedPair);

        F29A8F0A.PEAA23A2 resolved = new F29A8F0A.D6292AA6(I6BBFA37(AD004B06.D7B97530()));
        KB89A51C.L89DBB34(1, resolved);

        short sourceIndex = AD004B06.I781F008();
        F29A8F0A.PEAA23A2 source = KB89A51C.HD0F6727(sourceIndex);
        F29A8F0A.PEAA23A2 target = source.J12218AC();
        // The constant 2, wrapped in LFA9FE92, takes the place the first taken value had in the
        // earlier pair.
        F29A8F0A.PEAA23A2 flag = new F29A8F0A.LFA9FE92(2);
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.F02C610C(target.O49ED917(), flag.IBBB3532());
        F29A8F0A.PEAA23A2 combinedCopy = combined.AC13D431();
        F29A8F0A.PEAA23A2 combinedType = new F29A8F0A.D6292AA6(I6BBFA37(AD004B06.D7B97530()));
        F29A8F0A.PEAA23A2 convertedCombined = combinedCopy.A681AA88((Type)combinedType.O49ED917());
        short combinedIndex = AD004B06.I781F008();
        KB89A51C.L89DBB34(combinedIndex, convertedCombined);

        byte rawValue = AD004B06.D82837BB();
        F29A8F0A.PEAA23A2 wrappedValue = new F29A8F0A.LFA9FE92(rawValue);
        F29A8F0A.PEAA23A2 valueType = new F29A8F0A.D6292AA6(I6BBFA37(AD004B06.D7B97530()));
        F29A8F0A.PEAA23A2 convertedValue = wrappedValue.A681AA88((Type)valueType.O49ED917());
        short valueIndex = AD004B06.I781F008();
        KB89A51C.L89DBB34(valueIndex, convertedValue);

        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(AD004B06.D7B97530())));
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(AD004B06.D7B97530())));
    }
    private void HABF9F9E()
    {
        // guard stays 0, so the loop test compares 0 & 1 = 0 with (529177530 ^ 0 / -1) << 0 =
        // 529177530, which is false, and the body runs exactly once.
        short guard = 0;
        long value;
        do
        {
            value = AD004B06.ND2DF61F();
        } while ((guard & 1) >= (529177530 ^ guard / ~guard) << guard);
        KB89A51C.H80E5739(new F29A8F0A.G430389D(value));
    }
}
