
public partial class F29A8F0A
{
    /// <summary>
    /// Stack effect is two pushes: the byte operand first, then the value derived from the slot
    /// entry, so callers pop the derived value before the operand.
    /// </summary>
    private void DC1E99A2()
    {
        byte value = AD004B06.P125C2B0();
        short slot;
        sbyte guard;
        short seed = default(short);
        PEAA23A2 item = default(PEAA23A2);
        do
        {
            // The operand is pushed inside the outer loop, so it is pushed again each time that
            // loop repeats.
            KB89A51C.H80E5739(new LFA9FE92(value));
            do
            {
                seed = -5;
                slot = (short)((seed >>>
                    seed + -499580486) /
                    (seed >>>
                    -1358846578 *
                    (seed | 1442960156)) -
                    -65534);

            } while (1318330553 /
                (seed |
                1731791262) >=
                (int)(689749392u % (uint)seed >>
                seed - -247366030));

            // The slot comes only from constant arithmetic on the seed, never from the operand.
            item = KB89A51C.HD0F6727(slot);
            guard = (sbyte)(~((seed +
                       1595512341) *
                       seed) % -1);

        } while ((guard + guard - -35389497 ^
            781818502 /
            ~guard +
            guard) ==
            0);

        KB89A51C.H80E5739(item.J12218AC());
    }
}
