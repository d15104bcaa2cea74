/*
 * Converts a value from KB89A51C to a type fetched just before it, then stores it under a short
 * index.
 */
using System;


public partial class F29A8F0A {
    private void P412A232() {
        PEAA23A2 typeValue = KB89A51C.AE0693AA();
        // The type is fetched before the value, so swapping these two calls would swap their
        // roles.
        PEAA23A2 value = KB89A51C.AE0693AA(), converted = value.A681AA88((Type)typeValue.O49ED917());
        short index = AD004B06.K42FE93E();

        value = converted;
        KB89A51C.L89DBB34(index, value);
    }
}
