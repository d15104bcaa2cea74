/*
 * Reads a 64-bit integer from AD004B06.DA124095 and passes it, wrapped in a new G430389D, to
 * KB89A51C.H80E5739.
 */
#pragma warning disable

#region global usings
global using System;
#endregion
#region enable nullable context
#nullable enable
#endregion
public partial class F29A8F0A {
    private void PushInt64Constant() {
        long value = AD004B06.DA124095();
        KB89A51C.H80E5739(new F29A8F0A.G430389D(value));
    }
}
