/*
 * Holds values of several kinds behind the PEAA23A2 interface: a raw address, an object wrapped by
 * D60C5605, an unsigned 64-bit integer, typed memory at an address, and a FA10D89C kept in a field
 * of an owning object. Each write (HCA004A9) first checks whether the incoming value is itself a
 * PEAA23A2 and, if so, takes a plain value from it (a ulong, a pointer or a boxed object) before
 * storing. Narrow reads either truncate the stored ulong or read the address at the width asked
 * for. J12218AC gives back a holder for the same contents: the instance itself, a new wrapper over
 * the same memory, or a G430389D built from the integer.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;

public partial class F29A8F0A
{
    private sealed partial class D5B6EF90 : P69667A6
    {
        public override unsafe void HCA004A9(object value)
        {
            var other = value as F29A8F0A.PEAA23A2;
            if (other != null)
            {
                // A holder argument is turned into its pointer value through O3BB3ABF, so the
                // address stored is the one the other holder reads, not the holder's own location.
                E28FAD38 = (nuint)other.O3BB3ABF().ToPointer();
                return;
            }
            // This is an unboxing cast, so only a boxed nuint gets through; a boxed int or long
            // throws InvalidCastException, and null throws NullReferenceException.
            E28FAD38 = (nuint)value;
        }

        public override ulong H802258D()
        {
            return E28FAD38.ToUInt64();
        }

        public D5B6EF90(nuint address)
        {
            E28FAD38 = address;
        }
    }

    private class PC30B601 : PEAA23A2
    {
        private D60C5605 target;
        private static ConcurrentDictionary<Type, AddressReader> AddressReaders;

        public override void K708DD2F(FieldInfo field, object value)
        {
            target.J6A514BC(field, value);
        }

        static PC30B601()
        {
            AddressReaders = new ConcurrentDictionary<Type, AddressReader>();
        }

        public override PEAA23A2 J12218AC()
        {
            // Returns this same instance rather than a new wrapper, so callers share the D60C5605
            // target with it.
            return this;
        }

        public override object O49ED917()
        {
            return target.LCA6FE0F();
        }

        public override void HCA004A9(object value)
        {
            var other = value as F29A8F0A.PEAA23A2;
            if (other != null)
            {
                // The other holder's value is converted to the type reported by target.P5BC3E27
                // before it is handed to the target, so a ulong holder can, for example, store a
                // float.
                value = other.A681AA88(target.P5BC3E27()).O49ED917();
            }
            target.K5B9F081(value);
        }

        public override object AAAB8008(FieldInfo field)
        {
            return target.JB30C8BD(field);
        }

        public override unsafe void O8871E01(void* destination, Type type)
        {
            // The type argument is not used here; how many bytes reach destination is left to
            // L98D1C0B.
            target.L98D1C0B(destination);
        }

        private unsafe delegate nint AddressReader(void* source);

        public unsafe PC30B601(IntPtr address)
        {
            target = new D60C5605(address.ToPointer());
        }
    }

    private sealed class P32D1532 : PEAA23A2
    {
        private ulong value;

        public override PEAA23A2 A681AA88(Type type)
        {
            if (type == typeof(float))
            {
                // Converts numerically, not bit for bit: a stored 3 becomes 3.0f.
                return new F29A8F0A.A9A4A8B4((float)value);
            }
            if (type == typeof(double))
            {
                return new F29A8F0A.B00EB423(value);
            }
            // Every type other than float and double falls back to the base conversion.
            return base.A681AA88(type);
        }

        public override short ABA80F3B()
        {
            // The narrowing casts here and below run unchecked and keep only the low bits: a
            // stored 0x1_0000_FFFF gives -1 as short, 65535 as ushort and 0xFF as byte.
            return (short)value;
        }

        public override ushort JB15BC99()
        {
            return (ushort)value;
        }

        public override byte C495E602()
        {
            return (byte)value;
        }

        public override void HCA004A9(object source)
        {
            var other = source as F29A8F0A.PEAA23A2;
            if (other != null)
            {
                value = other.H802258D();
                return;
            }
            // Convert.ToUInt64 returns 0 for null, throws OverflowException for negative numbers
            // such as -1, and throws FormatException for non-numeric strings.
            value = Convert.ToUInt64(source);
        }

        public override int IBBB3532()
        {
            return (int)value;
        }

        public override long I70C8989()
        {
            return (long)value;
        }

        public override object O49ED917()
        {
            return value;
        }

        public override sbyte MF8D0F29()
        {
            return (sbyte)value;
        }

        public override uint C52F8EA1()
        {
            return (uint)value;
        }

        public override ulong H802258D()
        {
            return value;
        }

        public override PEAA23A2 J12218AC()
        {
            // Values above long.MaxValue wrap to negative here; ulong.MaxValue becomes -1.
            return new F29A8F0A.G430389D((long)value);
        }

        public P32D1532(ulong value)
        {
            this.value = value;
        }
    }

    private sealed partial class B0BE050B : PEAA23A2
    {
        /// <summary>
        /// Unmanaged location that every read and write of this holder goes through; nothing here
        /// checks it for zero.
        /// </summary>
        private nint address;
        /// <summary>
        /// Chooses the write path in HCA004A9 and the boxed type returned by O49ED917.
        /// </summary>
        private Type type;

        private static ConcurrentDictionary<Type, MemoryCopier> Copiers;

        public override unsafe sbyte MF8D0F29()
        {
            return *(sbyte*)(void*)address;
        }

        public override unsafe void HCA004A9(object value)
        {
            var other = value as F29A8F0A.PEAA23A2;
            if (other != null)
            {
                // A holder argument is first converted to this holder's own type, so the value
                // written below already has the right kind.
                value = other.A681AA88(type).O49ED917();
            }
            // Every primitive handled by the switch below is also a value type, so this branch
            // takes those types too, except char, and they are written through marshalling.
            if (type.IsValueType && type != typeof(char))
            {
                // With fDeleteOld set to false, whatever the memory held before is overwritten
                // without being freed first.
                Marshal.StructureToPtr(value, address, false);
                return;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Char:
                    *(char*)(void*)address = Convert.ToChar(value);
                    return;
                case TypeCode.SByte:
                    *(sbyte*)(void*)address = Convert.ToSByte(value);
                    return;
                case TypeCode.Byte:
                    *(byte*)(void*)address = Convert.ToByte(value);
                    return;
                case TypeCode.Int16:
                    *(short*)(void*)address = Convert.ToInt16(value);
                    return;
                case TypeCode.UInt16:
                    *(ushort*)(void*)address = Convert.ToUInt16(value);
                    return;
                case TypeCode.Int32:
                    *(int*)(void*)address = Convert.ToInt32(value);
                    return;
                case TypeCode.UInt32:
                    *(uint*)(void*)address = Convert.ToUInt32(value);
                    return;
                case TypeCode.Int64:
                    *(long*)(void*)address = Convert.ToInt64(value);
                    return;
                case TypeCode.UInt64:
                    *(ulong*)(void*)address = Convert.ToUInt64(value);
                    return;
                case TypeCode.Single:
                    *(float*)(void*)address = Convert.ToSingle(value);
                    return;
                case TypeCode.Double:
                    *(double*)(void*)address = Convert.ToDouble(value);
                    return;
                default:
                    // Reference types, including string, have no case here and throw
                    // ArgumentException.
                    throw new ArgumentException();
            }
        }

        public override unsafe short ABA80F3B()
        {
            return *(short*)(void*)address;
        }

        public override unsafe int IBBB3532()
        {
            return *(int*)(void*)address;
        }

        public override unsafe ulong H802258D()
        {
            // Reads eight bytes as signed and reinterprets the bits, so memory holding -1 comes
            // back as ulong.MaxValue.
            return (ulong)(*(long*)(void*)address);
        }

        public override unsafe double H21D4982()
        {
            return *(double*)(void*)address;
        }

        public override unsafe float MB80F804()
        {
            return *(float*)(void*)address;
        }

        public override unsafe char NB953038()
        {
            // Reads the two-byte unit and keeps it as a UTF-16 code unit, matching how HCA004A9
            // writes char.
            return (char)(*(ushort*)(void*)address);
        }

        static B0BE050B()
        {
            Copiers = new ConcurrentDictionary<Type, MemoryCopier>();
        }

        public override unsafe ushort JB15BC99()
        {
            return *(ushort*)(void*)address;
        }

        public override PEAA23A2 J12218AC()
        {
            // The new wrapper shares the address, so a write through either holder changes the
            // same memory.
            return new F29A8F0A.B0BE050B(type, address);
        }

        public override unsafe byte C495E602()
        {
            return *(byte*)(void*)address;
        }

        public override nint O3BB3ABF()
        {
            // When H3B3322F equals 4, four bytes are read and sign-extended, so an int of -1 gives
            // raw -1; otherwise all eight bytes are read.
            long raw = PEAA23A2.H3B3322F == 4 ? IBBB3532() : I70C8989();
            // The IntPtr(long) constructor throws OverflowException in a 32-bit process when raw
            // does not fit.
            return new System.IntPtr(raw);
        }

        public override unsafe uint C52F8EA1()
        {
            return *(uint*)(void*)address;
        }

        public override unsafe object O49ED917()
        {
            if (type.IsValueType && type != typeof(char))
            {
                // Every primitive handled by the switch below is also a value type, so this branch
                // takes those types too, except char, and they are read back through marshalling
                // as a boxed copy.
                return Marshal.PtrToStructure(address, type);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Char:
                    // Reads the unit as ushort and casts it, so the result is boxed as char rather
                    // than as a number.
                    return (char)(*(ushort*)(void*)address);
                case TypeCode.SByte:
                    return *(sbyte*)(void*)address;
                case TypeCode.Byte:
                    return *(byte*)(void*)address;
                case TypeCode.Int16:
                    return *(short*)(void*)address;
                case TypeCode.UInt16:
                    return *(ushort*)(void*)address;
                case TypeCode.Int32:
                    return *(int*)(void*)address;
                case TypeCode.UInt32:
                    return *(uint*)(void*)address;
                case TypeCode.Int64:
                    return *(long*)(void*)address;
                case TypeCode.UInt64:
                    return *(ulong*)(void*)address;
                case TypeCode.Single:
                    return *(float*)(void*)address;
                case TypeCode.Double:
                    return *(double*)(void*)address;
                default:
                    throw new ArgumentException();
            }
        }

        public override unsafe long I70C8989()
        {
            return *(long*)(void*)address;
        }

        private unsafe delegate void MemoryCopier(void* destination, void* source);
    }

    private sealed class E189C284 : PEAA23A2
    {
        /// <summary>
        /// Instance whose field holds the FA10D89C; it is read again on each call, so a replaced
        /// holder is seen at once.
        /// </summary>
        private object owner;
        private FieldInfo field;

        /// <summary>The field (a holder field of the machine) and the machine that owns it.</summary>
        public E189C284(object field, F29A8F0A owner)
        {
            // The cast throws InvalidCastException when anything other than a FieldInfo is passed.
            this.field = (FieldInfo)field;
            this.owner = owner;
        }

        public override F29A8F0A.PEAA23A2 J12218AC()
        {
            // Returns itself, so any copy keeps following the live field rather than a snapshot.
            return this;
        }

        public override void HCA004A9(object value)
        {
            var other = value as F29A8F0A.PEAA23A2;
            if (other != null)
            {
                // A holder argument is unwrapped to its boxed value, so the field's holder stores
                // a plain object and not a PEAA23A2.
                value = other.O49ED917();
            }
            ((F29A8F0A.FA10D89C)field.GetValue(owner)).L70CAE95(value);
        }

        public override object O49ED917()
        {
            // The cast throws InvalidCastException if the field holds some other type, and a null
            // field makes the call throw NullReferenceException.
            return ((F29A8F0A.FA10D89C)field.GetValue(owner)).J5AD6D19();
        }

        public override PEAA23A2 AC13D431()
        {
            object current = ((F29A8F0A.FA10D89C)field.GetValue(owner)).J5AD6D19();
            if (current == null)
            {
                // A null value has no runtime type to dispatch on, so it gets a D6292AA6 of its
                // own.
                return new D6292AA6(current);
            }
            // The holder is chosen from the value's runtime type, not the field's declared type,
            // so a boxed int stored as object is treated as int.
            return PEAA23A2.N93469BA(current, current.GetType());
        }
    }
}
