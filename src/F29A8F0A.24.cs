public partial class F29A8F0A
{
    /// <summary>
    /// Repeats once per count read from AD004B06; since the byte is tested after decrementing, a
    /// count of 0 wraps and runs 256 times.
    /// </summary>
    private void F93A81BF()
    {
        byte remaining = AD004B06.GE12518A();
        do
        {
            PEAA23A2 target = KB89A51C.AE0693AA();
            PEAA23A2 source = KB89A51C.AE0693AA();
            target.HCA004A9(source);
            // The third value taken from KB89A51C is discarded.
            KB89A51C.AE0693AA();

            short slot = AD004B06.J72AFA1E();
            PEAA23A2 entry = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(new J7BCC4B5(entry));

            slot = AD004B06.J72AFA1E();
            entry = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(entry.J12218AC());

            slot = AD004B06.J72AFA1E();
            entry = KB89A51C.HD0F6727(slot);
            // This copy is held back and paired with the token-derived value at the end of the
            // loop body.
            PEAA23A2 copy = entry.J12218AC();

            int token = AD004B06.E49F0394();
            PEAA23A2 wrapped = new D6292AA6(I6BBFA37(token));
            KB89A51C.H80E5739(new G22973B1(wrapped.O49ED917(), copy));

            remaining--;
        }
        while (remaining != 0);
    }
}
