/*
 * Five methods of F29A8F0A that read ids from AD004B06 and pass PEAA23A2 values to and from
 * KB89A51C. Each id goes through I6BBFA37 into a D6292AA6 entry. E189C284 pairs a value's O49ED917
 * with this instance.
 */
using System;

public partial class F29A8F0A
{
  void CE86748F()
  {
    PEAA23A2 source = KB89A51C.AE0693AA();
    PEAA23A2 wrapper = new E189C284(source.O49ED917(), this);
    PEAA23A2 snapshot = wrapper.AC13D431();
    var id = AD004B06.H789B4B9();
    PEAA23A2 entry = new D6292AA6(I6BBFA37(id));
    PEAA23A2 target = new E189C284(entry.O49ED917(), this);
    target.HCA004A9(snapshot);
    id = AD004B06.H789B4B9();
    KB89A51C.H80E5739(new D6292AA6(I6BBFA37(id)));
    // The lookup uses the fixed key -1, not an id taken from AD004B06.
    short key = -1;
    PEAA23A2 found = KB89A51C.HD0F6727(key);
    KB89A51C.H80E5739(found.J12218AC());
  }

  void AE278B27()
  {
    var id = AD004B06.MA8FE9B1();
    PEAA23A2 entry = new D6292AA6(I6BBFA37(id));
    PEAA23A2 wrapper = new E189C284(entry.O49ED917(), this);
    PEAA23A2 current = KB89A51C.AE0693AA();
    wrapper.HCA004A9(current);
  }

  void E58E158A()
  {
    var id = AD004B06.H3AEFF83();
    PEAA23A2 current = KB89A51C.AE0693AA();
    KB89A51C.L89DBB34(id, current);
    KB89A51C.AE0693AA();
    byte remaining = AD004B06.PB8154AE();
    // The loop is a do-while on a byte, so the body runs at least once. If PB8154AE returns 0, the
    // first decrement wraps to 255, so the body runs 256 times in all.
    do
    {
      id = AD004B06.H3AEFF83();
      PEAA23A2 found = KB89A51C.HD0F6727(id);
      KB89A51C.H80E5739(found.J12218AC());
      remaining--;
    } while (remaining != 0);
  }

  void B80E278C()
  {
    KB89A51C.AE0693AA();
    var id = AD004B06.B60820A5();
    new BF3E65B1(id);
  }

  void BCB7981A()
  {
    byte firstFlag = 3;
    PEAA23A2 marker = new LFA9FE92(firstFlag);
    PEAA23A2 current = KB89A51C.AE0693AA();
    PEAA23A2 combined = new F02C610C(current.O49ED917(), marker.IBBB3532());
    PEAA23A2 snapshot = combined.AC13D431();
    var id = AD004B06.E49F0394();
    PEAA23A2 entry = new D6292AA6(I6BBFA37(id));
    // The explicit cast throws InvalidCastException if the entry's O49ED917 is not a System.Type.
    PEAA23A2 converted = snapshot.A681AA88((System.Type)entry.O49ED917());
    var code = AD004B06.J72AFA1E();
    KB89A51C.L89DBB34(code, converted);
    short key = -1;
    PEAA23A2 found = KB89A51C.HD0F6727(key);
    PEAA23A2 result = found.J12218AC();
    // This second pass repeats the first on the value found under key -1, using flag 0 instead of
    // 3. Its converted result goes to H80E5739 rather than to L89DBB34.
    byte secondFlag = 0;
    PEAA23A2 secondMarker = new LFA9FE92(secondFlag);
    PEAA23A2 secondCombined = new F02C610C(result.O49ED917(), secondMarker.IBBB3532());
    PEAA23A2 secondSnapshot = secondCombined.AC13D431();
    var secondId = AD004B06.E49F0394();
    PEAA23A2 secondEntry = new D6292AA6(I6BBFA37(secondId));
    KB89A51C.H80E5739(secondSnapshot.A681AA88((System.Type)secondEntry.O49ED917()));
  }
}
