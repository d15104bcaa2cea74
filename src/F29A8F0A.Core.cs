using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Core of the stack machine: the entry methods, the evaluation stack, the operand reader, the
/// exception state and the value slots that the handlers in the other parts work on.
/// Every entry method and UA25FF72 ends at once in a NotSupportedException; no handler is ever
/// dispatched.
/// </summary>
public partial class F29A8F0A
{
    private const string AbsentMessage = "The VM's protected code is absent from this build";

    /// <summary>Handlers by opcode; the table stays unset.</summary>
    private static Action<F29A8F0A>[] L2366F87;

    private readonly EvaluationStack KB89A51C = new EvaluationStack();

    /// <summary>Reader over the instruction stream of the running method.</summary>
    private readonly KA28AD85 AD004B06 = new KA28AD85();

    /// <summary>Exception state: the exception being handled and the handler it goes to.</summary>
    private readonly KA28AD85 P1386AA9 = new KA28AD85();

    /// <summary>Frame state of the run, reset when the run ends.</summary>
    private readonly KA28AD85 M23DCE17 = new KA28AD85();

    internal static NotSupportedException ProtectedCodeAbsent(string what)
    {
        return new NotSupportedException(AbsentMessage + ": " + what + " cannot be run.");
    }

    /// <summary>Hidden string by id; none is returned.</summary>
    public static string UA25FF72(uint id)
    {
        throw new NotSupportedException("The VM's hidden strings are absent from this build: string " + id + " cannot be read.");
    }

    public object A984421C(object[] args, int id)
    {
        return A984421C((object)args, id);
    }

    public object K8A8CC85(object[] args, int id)
    {
        return K8A8CC85((object)args, id);
    }

    public object HBAA703E(object[] args, int id)
    {
        throw ProtectedCodeAbsent("protected method " + id);
    }

    public object G4811DBB(object[] args, int id)
    {
        throw ProtectedCodeAbsent("protected method " + id);
    }

    public object A000CF37(object[] args, int id)
    {
        throw ProtectedCodeAbsent("protected method " + id);
    }

    public object H7061185(object[] args, int id)
    {
        throw ProtectedCodeAbsent("protected method " + id);
    }

    public object I0B3948D(object[] args, int id)
    {
        throw ProtectedCodeAbsent("protected method " + id);
    }

    public object G8A4B880(object[] args, int id)
    {
        throw ProtectedCodeAbsent("protected method " + id);
    }

    public object C0835816(object[] args, int id)
    {
        throw ProtectedCodeAbsent("protected method " + id);
    }

    /// <summary>Resolves a metadata token of the protected code.</summary>
    private object I6BBFA37(int token)
    {
        throw ProtectedCodeAbsent("token " + token);
    }

    /// <summary>Values being worked on, and the numbered slots (locals; negative numbers are scratch slots).</summary>
    private sealed class EvaluationStack
    {
        private readonly List<PEAA23A2> values = new List<PEAA23A2>();
        private readonly Dictionary<int, PEAA23A2> slots = new Dictionary<int, PEAA23A2>();

        public PEAA23A2 AE0693AA()
        {
            PEAA23A2 top = values[values.Count - 1];
            values.RemoveAt(values.Count - 1);
            return top;
        }

        public void H80E5739(PEAA23A2 value)
        {
            values.Add(value);
        }

        public PEAA23A2 HD0F6727(int slot)
        {
            return slots[slot];
        }

        public void L89DBB34(int slot, PEAA23A2 value)
        {
            slots[slot] = value;
        }

        /// <summary>Drops the values of a failed step; the slots stay.</summary>
        public void P3891EBA()
        {
            values.Clear();
        }

        /// <summary>Drops everything when the run ends.</summary>
        public void IA264508()
        {
            values.Clear();
            slots.Clear();
        }
    }

    /// <summary>A holder whose value is read and set through the two members.</summary>
    private abstract class FA10D89C
    {
        public abstract object J5AD6D19();

        public abstract void L70CAE95(object value);
    }

    /// <summary>A protected-region frame: its try block, its handler's position and its kind.</summary>
    private sealed class HandlerFrame
    {
        private readonly int tryBlock;
        private readonly int handler;
        private readonly int kind;

        public HandlerFrame(int tryBlock, int handler, int kind)
        {
            this.tryBlock = tryBlock;
            this.handler = handler;
            this.kind = kind;
        }

        public int IEB78E94()
        {
            return tryBlock;
        }

        public int LBBC8830()
        {
            return handler;
        }

        public int DA385111()
        {
            return kind;
        }
    }

    private sealed class FrameStack
    {
        private readonly Stack<HandlerFrame> frames = new Stack<HandlerFrame>();

        public int OE017C0D()
        {
            return frames.Count;
        }

        public HandlerFrame MFAB8A04()
        {
            return frames.Peek();
        }

        public HandlerFrame J014381F()
        {
            return frames.Pop();
        }

        public void Clear()
        {
            frames.Clear();
        }
    }

    /// <summary>
    /// Reader over the instruction stream. Operands are read at the position J0B92A8A through
    /// K0AB3E37.LC058F3D, which maps it into the protected code.
    /// </summary>
    private sealed partial class KA28AD85
    {
        private uint J0B92A8A;
        private bool returned;
        private HandlerFrame H0B631B9;
        private readonly FrameStack N73DBC82 = new FrameStack();

        /// <summary>
        /// Sets the position (an entry offset or a handler position); there is no position to go to.
        /// </summary>
        public override void L70CAE95(object value)
        {
            throw ProtectedCodeAbsent("protected code at " + value);
        }

        /// <summary>True once the running method has returned.</summary>
        public bool K13F9C17()
        {
            return returned;
        }

        /// <summary>The pending handler frame, or null when none is pending.</summary>
        public object K22F219E()
        {
            return H0B631B9;
        }

        /// <summary>Ends the run: drops the frames and the pending handler.</summary>
        public void BA2E9881()
        {
            N73DBC82.Clear();
            H0B631B9 = null;
            returned = false;
        }

        /// <summary>The opcode: one byte, the index into L2366F87.</summary>
        public byte B113CC37()
        {
            return ReadByte();
        }

        public byte G0B13DBD()
        {
            return ReadByte();
        }

        private unsafe byte ReadByte()
        {
            byte value = *(byte*)(void*)K0AB3E37.LC058F3D(J0B92A8A);
            J0B92A8A += 1u;
            return value;
        }

        private unsafe short ReadInt16()
        {
            short value = *(short*)(void*)K0AB3E37.LC058F3D(J0B92A8A);
            J0B92A8A += 2u;
            return value;
        }

        private unsafe int ReadInt32()
        {
            int value = *(int*)(void*)K0AB3E37.LC058F3D(J0B92A8A);
            J0B92A8A += 4u;
            return value;
        }

        public short G3B02E80() => ReadInt16();
        public short K42FE93E() => ReadInt16();
        public short F31E7C28() => ReadInt16();
        public short J72AFA1E() => ReadInt16();
        public short H3AEFF83() => ReadInt16();
        public short D5A301AF() => ReadInt16();
        public short IA839A2A() => ReadInt16();
        public short FA8BB421() => ReadInt16();
        public short I781F008() => ReadInt16();
        public short D9859B23() => ReadInt16();

        public byte I0B8C49A() => ReadByte();
        public byte K6333086() => ReadByte();
        public byte P125C2B0() => ReadByte();
        public byte GD885A96() => ReadByte();
        public byte PB8154AE() => ReadByte();
        public byte GE12518A() => ReadByte();
        public byte L4353F8E() => ReadByte();
        public byte MC8B1930() => ReadByte();
        public byte D82837BB() => ReadByte();
        public byte K117B20B() => ReadByte();

        public int I0B3001D() => ReadInt32();
        public int D7B97530() => ReadInt32();
        public int NF36CCA6() => ReadInt32();
        public int H789B4B9() => ReadInt32();
        public int O0096E95() => ReadInt32();
        public int NA1F7235() => ReadInt32();
        public int E49F0394() => ReadInt32();
        public int B60820A5() => ReadInt32();
        public int H02728A5() => ReadInt32();
        public int MA8FE9B1() => ReadInt32();

        public long K81FF8B6() => ND2DF61F();
        public long G1178585() => ND2DF61F();
        public long O0BB4A92() => ND2DF61F();
        public long DA124095() => ND2DF61F();
        public long CE3DCBBB() => ND2DF61F();
    }

    /// <summary>
    /// Base of every value the machine works on. The conversions go through the value's object
    /// form unless a slot kind reads its own storage.
    /// </summary>
    private abstract class PEAA23A2
    {
        /// <summary>Pointer size of the process in bytes.</summary>
        public static readonly int H3B3322F = IntPtr.Size;

        public virtual object O49ED917()
        {
            throw new InvalidOperationException();
        }

        public virtual void HCA004A9(object value)
        {
            throw new InvalidOperationException();
        }

        public virtual PEAA23A2 J12218AC()
        {
            return (PEAA23A2)MemberwiseClone();
        }

        public virtual PEAA23A2 AC13D431()
        {
            return this;
        }

        public virtual PEAA23A2 A681AA88(Type type)
        {
            object value = O49ED917();
            if (value != null && !type.IsInstanceOfType(value))
            {
                value = Convert.ChangeType(value, type);
            }
            return N93469BA(value, type);
        }

        public virtual int IBBB3532() => Convert.ToInt32(O49ED917());
        public virtual long I70C8989() => Convert.ToInt64(O49ED917());
        public virtual uint C52F8EA1() => Convert.ToUInt32(O49ED917());
        public virtual ulong H802258D() => Convert.ToUInt64(O49ED917());
        public virtual double H21D4982() => Convert.ToDouble(O49ED917());
        public virtual float MB80F804() => Convert.ToSingle(O49ED917());
        public virtual nint O3BB3ABF() => (nint)I70C8989();
        public virtual byte C495E602() => Convert.ToByte(O49ED917());
        public virtual char NB953038() => Convert.ToChar(O49ED917());
        public virtual short ABA80F3B() => Convert.ToInt16(O49ED917());
        public virtual ushort JB15BC99() => Convert.ToUInt16(O49ED917());
        public virtual sbyte MF8D0F29() => Convert.ToSByte(O49ED917());
        public virtual bool K03FBB92() => Convert.ToBoolean(O49ED917());

        public virtual object AAAB8008(FieldInfo field)
        {
            return field.GetValue(O49ED917());
        }

        public virtual void K708DD2F(FieldInfo field, object value)
        {
            field.SetValue(O49ED917(), value);
        }

        public virtual unsafe void O8871E01(void* address, Type type)
        {
            throw new InvalidOperationException();
        }

        /// <summary>Wraps a value in the slot kind of its type.</summary>
        public static PEAA23A2 N93469BA(object value, Type type)
        {
            if (value == null)
            {
                return new D6292AA6(null);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return new BF3E65B1((bool)value ? 1 : 0);
                case TypeCode.Char:
                    return new G528010B((char)value);
                case TypeCode.SByte:
                    return new IB9D9A21((sbyte)value);
                case TypeCode.Byte:
                    return new LFA9FE92((byte)value);
                case TypeCode.Int16:
                    return new F9011D30((short)value);
                case TypeCode.UInt16:
                    return new P8ABD03C((ushort)value);
                case TypeCode.Int32:
                    return new BF3E65B1((int)value);
                case TypeCode.UInt32:
                    return new BF3E65B1((int)(uint)value);
                case TypeCode.Int64:
                    return new G430389D((long)value);
                case TypeCode.UInt64:
                    return new P32D1532((ulong)value);
                case TypeCode.Single:
                    return new A9A4A8B4((float)value);
                case TypeCode.Double:
                    return new B00EB423((double)value);
            }
            if (type == typeof(nuint))
            {
                return new D5B6EF90((nuint)value);
            }
            return new D6292AA6(value);
        }
    }

    /// <summary>Base of the number slots.</summary>
    private abstract class P69667A6 : PEAA23A2
    {
    }

    /// <summary>An object reference, or a value type boxed.</summary>
    private sealed class D6292AA6 : PEAA23A2
    {
        private object value;

        public D6292AA6(object value)
        {
            this.value = value;
        }

        public override object O49ED917()
        {
            return value;
        }

        public override void HCA004A9(object source)
        {
            PEAA23A2 other = source as PEAA23A2;
            value = other != null ? other.O49ED917() : source;
        }
    }

    /// <summary>A 32-bit integer slot.</summary>
    private sealed class BF3E65B1 : P69667A6
    {
        private int value;

        public BF3E65B1(int value)
        {
            this.value = value;
        }

        public override int IBBB3532() => value;
        public override uint C52F8EA1() => (uint)value;
        public override long I70C8989() => value;
        public override ulong H802258D() => (uint)value;
        public override object O49ED917() => value;

        public override void HCA004A9(object source)
        {
            PEAA23A2 other = source as PEAA23A2;
            value = other != null ? other.IBBB3532() : Convert.ToInt32(source);
        }

        // The operations the handlers call; each throws.
        public static PEAA23A2 NC94FB8E(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("int operation NC94FB8E");
        public static PEAA23A2 M91D4084(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("int operation M91D4084");
        public static PEAA23A2 H7A2A99A(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("int operation H7A2A99A");
        public static PEAA23A2 G4301B9E(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("int operation G4301B9E");
        public static PEAA23A2 D695B49C(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("int operation D695B49C");
        public static PEAA23A2 D68B29BC(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("int operation D68B29BC");
        public static PEAA23A2 A8162FB2(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("int operation A8162FB2");
    }

    /// <summary>The operations the handlers call; each throws.</summary>
    private static class C79FCF88
    {
        public static PEAA23A2 P50A38A5(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("operation P50A38A5");
        public static PEAA23A2 N913C604(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("operation N913C604");
        public static PEAA23A2 MFB1933F(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("operation MFB1933F");
        public static PEAA23A2 I02C4023(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("operation I02C4023");
        public static PEAA23A2 A2049827(PEAA23A2 left, PEAA23A2 right) => throw ProtectedCodeAbsent("operation A2049827");
    }

    private sealed class B00EB423 : P69667A6
    {
        private double value;

        public B00EB423(double value)
        {
            this.value = value;
        }

        public override double H21D4982() => value;
        public override object O49ED917() => value;

        public override void HCA004A9(object source)
        {
            PEAA23A2 other = source as PEAA23A2;
            value = other != null ? other.H21D4982() : Convert.ToDouble(source);
        }
    }

    private sealed class A9A4A8B4 : P69667A6
    {
        private float value;

        public A9A4A8B4(float value)
        {
            this.value = value;
        }

        public override float MB80F804() => value;
        public override double H21D4982() => value;
        public override object O49ED917() => value;

        public override void HCA004A9(object source)
        {
            PEAA23A2 other = source as PEAA23A2;
            value = other != null ? other.MB80F804() : Convert.ToSingle(source);
        }
    }

    private sealed class IB9D9A21 : P69667A6
    {
        private sbyte value;

        public IB9D9A21(sbyte value)
        {
            this.value = value;
        }

        public override sbyte MF8D0F29() => value;
        public override int IBBB3532() => value;
        public override long I70C8989() => value;
        public override object O49ED917() => value;
        public override PEAA23A2 J12218AC() => new BF3E65B1(value);
    }

    private sealed class F9011D30 : P69667A6
    {
        private short value;

        public F9011D30(short value)
        {
            this.value = value;
        }

        public override short ABA80F3B() => value;
        public override int IBBB3532() => value;
        public override long I70C8989() => value;
        public override object O49ED917() => value;
        public override PEAA23A2 J12218AC() => new BF3E65B1(value);
    }

    private sealed class P8ABD03C : P69667A6
    {
        private ushort value;

        public P8ABD03C(ushort value)
        {
            this.value = value;
        }

        public override ushort JB15BC99() => value;
        public override int IBBB3532() => value;
        public override long I70C8989() => value;
        public override object O49ED917() => value;
        public override PEAA23A2 J12218AC() => new BF3E65B1(value);
    }

    /// <summary>A reference to another slot: reads and writes go to that slot.</summary>
    private sealed class J7BCC4B5 : PEAA23A2
    {
        private readonly PEAA23A2 target;

        public J7BCC4B5(PEAA23A2 target)
        {
            this.target = target;
        }

        public override PEAA23A2 J12218AC() => this;
        public override object O49ED917() => target.O49ED917();
        public override void HCA004A9(object value) => target.HCA004A9(value);
        public override PEAA23A2 AC13D431() => target.J12218AC();
    }

    /// <summary>A field of an object: the field comes first, the slot holding the object second.</summary>
    private sealed class G22973B1 : PEAA23A2
    {
        private readonly FieldInfo field;
        private readonly PEAA23A2 instance;

        public G22973B1(object field, PEAA23A2 instance)
        {
            this.field = (FieldInfo)field;
            this.instance = instance;
        }

        public override PEAA23A2 J12218AC() => this;
        public override object O49ED917() => field.GetValue(field.IsStatic ? null : instance.O49ED917());

        public override void HCA004A9(object value)
        {
            PEAA23A2 other = value as PEAA23A2;
            if (other != null)
            {
                value = other.A681AA88(field.FieldType).O49ED917();
            }
            field.SetValue(field.IsStatic ? null : instance.O49ED917(), value);
        }

        public override PEAA23A2 AC13D431() => N93469BA(O49ED917(), field.FieldType);
    }

    /// <summary>An element of an array, by index.</summary>
    private sealed class F02C610C : PEAA23A2
    {
        private readonly Array array;
        private readonly int index;

        public F02C610C(object array, int index)
        {
            this.array = (Array)array;
            this.index = index;
        }

        public override PEAA23A2 J12218AC() => this;
        public override object O49ED917() => array.GetValue(index);

        public override void HCA004A9(object value)
        {
            PEAA23A2 other = value as PEAA23A2;
            if (other != null)
            {
                value = other.A681AA88(array.GetType().GetElementType()).O49ED917();
            }
            array.SetValue(value, index);
        }

        public override PEAA23A2 AC13D431() => N93469BA(O49ED917(), array.GetType().GetElementType());
    }

    /// <summary>A result with its overflow status: 0 when the value fit, else a nonzero code.</summary>
    private sealed class I8028D26 : PEAA23A2
    {
        private readonly PEAA23A2 value;
        private readonly int status;

        public I8028D26(PEAA23A2 value, int status)
        {
            this.value = value;
            this.status = status;
        }

        public I8028D26(PEAA23A2 value, bool overflow)
            : this(value, overflow ? 1 : 0)
        {
        }

        public override object O49ED917() => value.O49ED917();
        public override int IBBB3532() => value.IBBB3532();
        public override long I70C8989() => value.I70C8989();
        public override ulong H802258D() => value.H802258D();
    }

    /// <summary>The full 128-bit product of two 64-bit numbers: low word EF1A84B1, high word N8BA7F23.</summary>
    private sealed class ECAAD8B8
    {
        public ulong EF1A84B1;
        public ulong N8BA7F23;

        public void GC24689C(long left, long right)
        {
            long high = Math.BigMul(left, right, out long low);
            EF1A84B1 = (ulong)low;
            N8BA7F23 = (ulong)high;
        }

        public void E4AD4625(ulong left, ulong right)
        {
            N8BA7F23 = Math.BigMul(left, right, out EF1A84B1);
        }
    }

    /// <summary>An unmanaged address.</summary>
    private sealed unsafe class D60C5605
    {
        private void* address;

        public D60C5605(void* address)
        {
            this.address = address;
        }

        public void* OC1DD23E()
        {
            return address;
        }

        public void L98D1C0B(void* address)
        {
            this.address = address;
        }

        public Type P5BC3E27()
        {
            return typeof(nint);
        }

        public object LCA6FE0F()
        {
            return Pointer.Box(address, typeof(void*));
        }

        public void K5B9F081(object value)
        {
            Marshal.StructureToPtr(value, (nint)address, false);
        }

        public object JB30C8BD(FieldInfo field)
        {
            return field.GetValue(Marshal.PtrToStructure((nint)address, field.DeclaringType));
        }

        public void J6A514BC(FieldInfo field, object value)
        {
            object holder = Marshal.PtrToStructure((nint)address, field.DeclaringType);
            field.SetValue(holder, value);
            Marshal.StructureToPtr(holder, (nint)address, false);
        }
    }

    private sealed partial class LFA9FE92
    {
        private byte G5201B87;

        public LFA9FE92(byte value)
        {
            G5201B87 = value;
        }
    }

    private sealed partial class G430389D
    {
        public G430389D(long value)
        {
            O22FC7B8 = value;
        }

        public override long I70C8989() => O22FC7B8;
        public override int IBBB3532() => (int)O22FC7B8;
        public override uint C52F8EA1() => (uint)O22FC7B8;

        public override void HCA004A9(object source)
        {
            PEAA23A2 other = source as PEAA23A2;
            O22FC7B8 = other != null ? other.I70C8989() : Convert.ToInt64(source);
        }
    }

    private sealed partial class D5B6EF90
    {
        private nuint E28FAD38;

        public override object O49ED917() => E28FAD38;
    }

    private sealed partial class B0BE050B
    {
        public B0BE050B(Type type, nint address)
        {
            this.type = type;
            this.address = address;
        }
    }
}

/// <summary>The native side of the instruction reader (image base and sections; Windows only).</summary>
internal static partial class K0AB3E37
{
    /// <summary>Anchor whose address lies inside the image.</summary>
    private static byte HE8D7F1C;

    /// <summary>
    /// Maps a position of the protected code to its address in the image; no position maps and
    /// nothing is read.
    /// </summary>
    internal static IntPtr LC058F3D(uint position)
    {
        throw F29A8F0A.ProtectedCodeAbsent("protected code at " + position);
    }
}

internal static class LA17CA2B
{
    /// <summary>A section of the image, as its section header lays it out.</summary>
    internal struct EEA1C88B
    {
        public PortableExecutableLayout.SectionHeader Header;
    }
}
