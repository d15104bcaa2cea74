/*
 * Wraps a single value (a byte, a raw address, a char or a long) in the PEAA23A2 hierarchy so that
 * callers can read it back as any of the primitive types the overrides expose. Each value class
 * has HCA004A9, which loads the value from another PEAA23A2 through that type's typed getter or,
 * failing that, through System.Convert, and J12218AC, which builds a new object from the current
 * value. G430389D also carries static two-operand helpers. Each helper reads its operands as
 * signed or unsigned 64-bit values and returns either a plain G430389D or an I8028D26 that pairs
 * the result with an integer code, which is zero when the ECAAD8B8 result passes its check.
 */
using System;

public partial class F29A8F0A
{
    private sealed partial class LFA9FE92 : P69667A6
    {
        public override void HCA004A9(object source)
        {
            // A PEAA23A2 source is read through its own byte getter. Anything else goes through
            // Convert.ToByte, which turns a null object into 0 and throws OverflowException for
            // numbers outside 0..255.
            PEAA23A2 other = source as PEAA23A2;
            if (other != null)
            {
                G5201B87 = other.C495E602();
            }
            else
            {
                G5201B87 = Convert.ToByte(source);
            }
        }

        public override int IBBB3532()
        {
            return G5201B87;
        }

        public override UInt32 C52F8EA1()
        {
            return G5201B87;
        }

        /// <summary>
        /// Values above 127 wrap when the build is unchecked, so 200 comes back as -56.
        /// </summary>
        public override sbyte MF8D0F29()
        {
            return (sbyte)G5201B87;
        }

        public override UInt64 H802258D()
        {
            return G5201B87;
        }

        public override object O49ED917()
        {
            return G5201B87;
        }

        public override UInt16 JB15BC99()
        {
            return G5201B87;
        }

        public override byte C495E602()
        {
            return G5201B87;
        }

        /// <summary>
        /// The copy is a BF3E65B1 rather than another LFA9FE92.
        /// </summary>
        public override PEAA23A2 J12218AC()
        {
            return new BF3E65B1(G5201B87);
        }

        public override Int64 I70C8989()
        {
            return G5201B87;
        }
    }

    /// <summary>
    /// Holds an address in a D60C5605, not a value. Copying one goes from address to address rather
    /// than through the boxed getters.
    /// </summary>
    private class BB9D6B15 : PEAA23A2
    {
        private D60C5605 pointer;

        /// <summary>
        /// Hands the stored address to the target's O8871E01 with a null type, so the target sets
        /// itself from that address.
        /// </summary>
        public override unsafe void HCA004A9(object target)
        {
            ((PEAA23A2)target).O8871E01(pointer.OC1DD23E(), null);
        }

        public override unsafe void O8871E01(void* address, Type type)
        {
            pointer.L98D1C0B(address);
        }

        /// <summary>
        /// An address has no boxed form, so this getter always throws.
        /// </summary>
        public override object O49ED917()
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// The copy is a PC30B601 built from the same address, not another BB9D6B15.
        /// </summary>
        public override unsafe PEAA23A2 J12218AC()
        {
            return new PC30B601((IntPtr)pointer.OC1DD23E());
        }

        public unsafe BB9D6B15(IntPtr address)
        {
            pointer = new D60C5605(address.ToPointer());
        }
    }

    private sealed class G528010B : P69667A6
    {
        private char character;
        /// <summary>
        /// Convert.ToChar turns a null object into '\0' and throws for numbers outside 0..65535.
        /// </summary>
        public override void HCA004A9(object source)
        {
            PEAA23A2 other = source as PEAA23A2;
            if (other != null)
            {
                character = other.NB953038();
            }
            else
            {
                character = Convert.ToChar(source);
            }
        }

        public override sbyte MF8D0F29()
        {
            return (sbyte)character;
        }

        public override byte C495E602()
        {
            return (byte)character;
        }

        public override int IBBB3532()
        {
            return character;
        }

        public override UInt32 C52F8EA1()
        {
            return character;
        }

        public override Int16 ABA80F3B()
        {
            return (short)character;
        }

        public override PEAA23A2 J12218AC()
        {
            return new BF3E65B1(character);
        }

        public override UInt16 JB15BC99()
        {
            return character;
        }

        public override object O49ED917()
        {
            return character;
        }

        public G528010B(char value)
        {
            character = value;
        }
    }

    private sealed partial class G430389D : P69667A6
    {
        private long O22FC7B8;
        /// <summary>
        /// Longs whose magnitude is above 2^53 may round to the nearest double.
        /// </summary>
        public override double H21D4982()
        {
            return O22FC7B8;
        }

        /// <summary>
        /// Both operands are read as ulong, so negatives become large values: -2 / 2 gives
        /// 18446744073709551614 / 2 = 9223372036854775807. A zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        public static PEAA23A2 DAAA6B31(PEAA23A2 left, PEAA23A2 right)
        {
            ulong ulongL = left.H802258D();
            ulong ulongL2 = right.H802258D();
            return new G430389D((long)(ulongL / ulongL2));
        }

        public static PEAA23A2 B6BAD797(PEAA23A2 left, PEAA23A2 right)
        {
            // Signed form shared with L7922410, J48E9AA2, KE9BE33C, E399B03A, JB0D549D and
            // GA3BF183, which differ only in the constant. EF1A84B1 becomes the stored value. The
            // code is nonzero when N8BA7F23 differs from the sign fill of that value: -1 for a
            // negative low, 0 otherwise. For example, a low of -5 passes only if N8BA7F23 is -1.
            long first = left.I70C8989();
            long second = right.I70C8989();
            ECAAD8B8 result = new ECAAD8B8();
            result.GC24689C(first, second);
            long low = (long)result.EF1A84B1;
            return new I8028D26(new G430389D(low), (long)result.N8BA7F23 != (low < 0 ? -1L : 0L) ? -996155118 : 0);
        }

        public static PEAA23A2 B5BD7086(PEAA23A2 left, PEAA23A2 right)
        {
            // Unsigned form shared with LB1649AA, J79E5CAA, P0B348AA and N722EC28, which differ
            // only in the constant. Here any nonzero N8BA7F23 makes the code nonzero, and the low
            // 64 bits are kept as a long.
            ulong first = left.H802258D();
            ulong second = right.H802258D();
            ECAAD8B8 result = new ECAAD8B8();
            result.E4AD4625(first, second);
            return new I8028D26(new G430389D((long)result.EF1A84B1), result.N8BA7F23 != 0ul ? 1991059585 : 0);
        }

        /// <summary>
        /// Keeps the low 8 bits: 300 gives 44 when the build is unchecked.
        /// </summary>
        public override byte C495E602()
        {
            return (byte)O22FC7B8;
        }

        public static PEAA23A2 L7922410(PEAA23A2 left, PEAA23A2 right)
        {
            long first = left.I70C8989();
            long second = right.I70C8989();
            ECAAD8B8 result = new ECAAD8B8();
            result.GC24689C(first, second);
            long low = (long)result.EF1A84B1;
            return new I8028D26(new G430389D(low), (long)result.N8BA7F23 != (low < 0 ? -1L : 0L) ? -298500383 : 0);
        }

        public static PEAA23A2 J48E9AA2(PEAA23A2 left, PEAA23A2 right)
        {
            long first = left.I70C8989();
            long second = right.I70C8989();
            ECAAD8B8 result = new ECAAD8B8();
            result.GC24689C(first, second);
            long low = (long)result.EF1A84B1;
            return new I8028D26(new G430389D(low), (long)result.N8BA7F23 != (low < 0 ? -1L : 0L) ? 521458352 : 0);
        }

        public static PEAA23A2 E1AE5482(PEAA23A2 left, PEAA23A2 right)
        {
            // Signed division truncates toward zero, so -7 / 2 gives -3. A zero divisor throws
            // DivideByZeroException.
            long longL = left.I70C8989();
            long longL2 = right.I70C8989();
            return new G430389D(longL / longL2);
        }

        /// <summary>
        /// Keeps the low 16 bits, so 65601 gives 'A' (65).
        /// </summary>
        public override char NB953038()
        {
            return (char)O22FC7B8;
        }

        public static PEAA23A2 LB1649AA(PEAA23A2 left, PEAA23A2 right)
        {
            ulong a = left.H802258D();
            ulong b = right.H802258D();
            ECAAD8B8 result = new ECAAD8B8();
            result.E4AD4625(a, b);
            return new I8028D26(new G430389D((long)result.EF1A84B1), result.N8BA7F23 != 0ul ? -745907936 : 0);
        }

        public override bool K03FBB92()
        {
            return O22FC7B8 != 0L;
        }

        public override Int16 ABA80F3B()
        {
            return (short)O22FC7B8;
        }

        public static PEAA23A2 KE9BE33C(PEAA23A2 left, PEAA23A2 right)
        {
            long first = left.I70C8989();
            long second = right.I70C8989();
            ECAAD8B8 result = new ECAAD8B8();
            result.GC24689C(first, second);
            long low = (long)result.EF1A84B1;
            return new I8028D26(new G430389D(low), (long)result.N8BA7F23 != (low < 0 ? -1L : 0L) ? 1221416 : 0);
        }

        public static PEAA23A2 J79E5CAA(PEAA23A2 left, PEAA23A2 right)
        {
            ulong first = left.H802258D();
            ulong second = right.H802258D();
            ECAAD8B8 result = new ECAAD8B8();
            result.E4AD4625(first, second);
            return new I8028D26(new G430389D((long)result.EF1A84B1), result.N8BA7F23 != 0ul ? 1578842272 : 0);
        }

        /// <summary>
        /// The only value class here whose copy has its own type.
        /// </summary>
        public override PEAA23A2 J12218AC()
        {
            return new G430389D(O22FC7B8);
        }

        public static PEAA23A2 E399B03A(PEAA23A2 left, PEAA23A2 right)
        {
            long first = left.I70C8989();
            long second = right.I70C8989();
            ECAAD8B8 result = new ECAAD8B8();
            result.GC24689C(first, second);
            long low = (long)result.EF1A84B1;
            return new I8028D26(new G430389D(low), (long)result.N8BA7F23 != (low < 0 ? -1L : 0L) ? -1517837437 : 0);
        }

        public static PEAA23A2 P0B348AA(PEAA23A2 left, PEAA23A2 right)
        {
            ulong first = left.H802258D();
            ulong second = right.H802258D();
            ECAAD8B8 result = new ECAAD8B8();
            result.E4AD4625(first, second);
            return new I8028D26(new G430389D((long)result.EF1A84B1), result.N8BA7F23 != 0ul ? -1439206863 : 0);
        }

        public override sbyte MF8D0F29()
        {
            return (sbyte)O22FC7B8;
        }

        public static PEAA23A2 N722EC28(PEAA23A2 left, PEAA23A2 right)
        {
            ulong first = left.H802258D();
            ulong second = right.H802258D();
            ECAAD8B8 result = new ECAAD8B8();
            result.E4AD4625(first, second);
            return new I8028D26(new G430389D((long)result.EF1A84B1), result.N8BA7F23 != 0ul ? 1354359177 : 0);
        }

        public static PEAA23A2 JB0D549D(PEAA23A2 left, PEAA23A2 right)
        {
            long first = left.I70C8989();
            long second = right.I70C8989();
            ECAAD8B8 result = new ECAAD8B8();
            result.GC24689C(first, second);
            long low = (long)result.EF1A84B1;
            return new I8028D26(new G430389D(low), (long)result.N8BA7F23 != (low < 0 ? -1L : 0L) ? 2041754149 : 0);
        }

        public static PEAA23A2 L0322308(PEAA23A2 left, PEAA23A2 right)
        {
            // Unsigned remainder of the two operands read as ulong. The result is reinterpreted as
            // a long, and a zero divisor throws DivideByZeroException.
            ulong ulongL = left.H802258D();
            ulong ulongL2 = right.H802258D();
            return new G430389D((long)(ulongL % ulongL2));
        }

        public override object O49ED917()
        {
            return O22FC7B8;
        }

        public override UInt64 H802258D()
        {
            // The bits are reinterpreted, not range-checked, so -1 gives 18446744073709551615.
            return (ulong)O22FC7B8;
        }

        public static PEAA23A2 GA3BF183(PEAA23A2 left, PEAA23A2 right)
        {
            long longL = left.I70C8989();
            long longL2 = right.I70C8989();
            ECAAD8B8 result = new ECAAD8B8();
            result.GC24689C(longL, longL2);
            long low = (long)result.EF1A84B1;
            return new I8028D26(new G430389D(low), (long)result.N8BA7F23 != (low < 0 ? -1L : 0L) ? 1863039491 : 0);
        }
    }
}
