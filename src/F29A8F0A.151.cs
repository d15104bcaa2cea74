/*
 * Combines values with NAND and NOR, each built from bitwise complements, taking counts and
 * indexes from AD004B06 and moving values through KB89A51C. PushByteAsType wraps a read byte and
 * converts it to a Type resolved from a read token.
 */
using System;
using System.IO;
using Duende.IdentityModel.OidcClient;

public partial class F29A8F0A
{
    #region Methods 方法

    #region Value operations 值运算

    /// <summary>
    /// 对局部变量与栈顶值执行一组按位组合运算
    /// </summary>
    private void ApplyBitwiseSequence()
    {
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(-3, value);

        // The count is a byte, so a zero count wraps to 255 at the first decrement and the loop
        // body runs 256 times.
        byte count = AD004B06.K6333086();
        do
        {
            short index = AD004B06.K42FE93E();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
        }
        while (--count != 0);

        // The first AE0693AA result becomes the right operand, so the call order fixes which value
        // is which.
        PEAA23A2 top = KB89A51C.AE0693AA();
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long right = ~top.I70C8989();
        // ~a | ~b equals ~(a & b), a NAND; for 6 and 3 that is ~2, which is -3.
        KB89A51C.H80E5739(new G430389D(left | right));

        count = AD004B06.K6333086();
        do
        {
            short index = AD004B06.K42FE93E();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());

            index = AD004B06.K42FE93E();
            value = KB89A51C.HD0F6727(index);
            PEAA23A2 copy = value.J12218AC();
            left = ~KB89A51C.AE0693AA().I70C8989();
            right = ~copy.I70C8989();
            // ~a & ~b equals ~(a | b), a NOR; for 6 and 3 that is ~7, which is -8.
            PEAA23A2 combined = new G430389D(left & right);

            right = ~KB89A51C.AE0693AA().I70C8989();
            left = ~combined.I70C8989();
            KB89A51C.H80E5739(new G430389D(right & left));
        }
        while (--count != 0);

        short target = AD004B06.K42FE93E();
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(target, value);
        // The returned value is discarded.
        KB89A51C.AE0693AA();

        target = AD004B06.K42FE93E();
        PEAA23A2 operand = KB89A51C.HD0F6727(target).J12218AC();
        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~operand.I70C8989();
        KB89A51C.H80E5739(new G430389D(left | right));

        count = AD004B06.K6333086();
        do
        {
            short index = AD004B06.K42FE93E();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
        }
        while (--count != 0);

        top = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~top.I70C8989();
        PEAA23A2 first = new G430389D(left & right);

        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~first.I70C8989();
        // Two chained NORs give ~z & (a | b), where z is the third value taken.
        PEAA23A2 final = new G430389D(left & right);
        target = AD004B06.K42FE93E();
        KB89A51C.L89DBB34(target, final);
    }

    /// <summary>
    /// 读取字节常量并按指定类型转换后压栈
    /// </summary>
    private void PushByteAsType()
    {
        byte raw = AD004B06.GD885A96();
        PEAA23A2 source = new LFA9FE92(raw);
        int token = AD004B06.H02728A5();
        PEAA23A2 typeHolder = new D6292AA6(I6BBFA37(token));
        // The converted value, not the raw byte, is what gets pushed.
        KB89A51C.H80E5739(source.A681AA88((Type)typeHolder.O49ED917()));
    }

    #endregion Value operations 值运算

    #endregion Methods 方法
}
