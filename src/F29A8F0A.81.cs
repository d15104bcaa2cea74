/*
 * Reads operands from AD004B06 and moves values through KB89A51C: a counted loop stores fetched
 * values under keys and hands on sized values converted to resolved types. Two copies of keyed
 * values are then each paired with a sized value and combined; one result is converted and stored,
 * the other is handed to H80E5739.
 */
using System;

public partial class F29A8F0A {
    private void E709BEB3() {
        byte remaining = AD004B06.P125C2B0();
        // The count is tested only after each pass, so a count of 3 gives three passes, while 0
        // wraps the byte to 255 and gives 256.
        do {
            short key = AD004B06.F31E7C28();
            F29A8F0A.PEAA23A2 entry = KB89A51C.AE0693AA();
            KB89A51C.L89DBB34(key, entry);
            byte size = AD004B06.P125C2B0();
            F29A8F0A.PEAA23A2 sized = new F29A8F0A.LFA9FE92(size);
            int index = AD004B06.NF36CCA6();
            F29A8F0A.PEAA23A2 indexed = new F29A8F0A.D6292AA6(I6BBFA37(index));
            // The LFA9FE92 value is converted to the Type resolved from the read index before
            // H80E5739 receives it.
            KB89A51C.H80E5739(sized.A681AA88((Type)indexed.O49ED917()));
            remaining--;
        } while (remaining != 0);

        short firstKey = AD004B06.F31E7C28();
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(firstKey, first);

        short sourceKey = AD004B06.F31E7C28();
        F29A8F0A.PEAA23A2 source = KB89A51C.HD0F6727(sourceKey);
        F29A8F0A.PEAA23A2 copy = source.J12218AC();
        // The copy is paired with a value of fixed size 2 rather than a size read from the
        // operands.
        F29A8F0A.PEAA23A2 pairSized = new F29A8F0A.LFA9FE92(2);
        F29A8F0A.PEAA23A2 pair = new F29A8F0A.F02C610C(copy.O49ED917(), pairSized.IBBB3532());
        F29A8F0A.PEAA23A2 combined = pair.AC13D431();
        int combinedIndex = AD004B06.NF36CCA6();
        F29A8F0A.PEAA23A2 combinedIndexed = new F29A8F0A.D6292AA6(I6BBFA37(combinedIndex));
        F29A8F0A.PEAA23A2 converted = combined.A681AA88((Type)combinedIndexed.O49ED917());
        short targetKey = AD004B06.F31E7C28();
        KB89A51C.L89DBB34(targetKey, converted);

        // Key -1 is passed as a constant, so no key is read from AD004B06 here.
        F29A8F0A.PEAA23A2 lastSource = KB89A51C.HD0F6727(-1);
        F29A8F0A.PEAA23A2 lastCopy = lastSource.J12218AC();
        byte lastSize = AD004B06.P125C2B0();
        F29A8F0A.PEAA23A2 lastSized = new F29A8F0A.LFA9FE92(lastSize);
        F29A8F0A.PEAA23A2 result = new F29A8F0A.F02C610C(lastCopy.O49ED917(), lastSized.IBBB3532());
        KB89A51C.H80E5739(result.AC13D431());
    }
}
