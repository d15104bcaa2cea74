/*
 * Looks up a value by index in KB89A51C and feeds a derived result back.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http.Json;
using System.Text.Json;


public partial class F29A8F0A {
  private void PD09971C() {
    short index;
    index = AD004B06.IA839A2A();
    PEAA23A2 value = KB89A51C.HD0F6727(index);
    // The J12218AC result is passed back, not the looked-up value itself.
    KB89A51C.H80E5739(value.J12218AC());
  }
}
