using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Duende.IdentityModel.OidcClient;
using System.Net.Http;

public partial class F29A8F0A {
	private void IEA55429() {
		short index = AD004B06.F31E7C28();
		PEAA23A2 local = KB89A51C.HD0F6727(index);
		PEAA23A2 copy = local.J12218AC();
		var left = KB89A51C.AE0693AA().I70C8989();
		var right = copy.I70C8989();
		KB89A51C.H80E5739(new G430389D(left + right));

		byte count = AD004B06.P125C2B0();
		// This is a do-while, so it always runs at least once. A count operand of 0 wraps the byte
		// to 255 and copies 256 locals.
		do {
			index = AD004B06.F31E7C28();
			local = KB89A51C.HD0F6727(index);
			KB89A51C.H80E5739(local.J12218AC());
			count--;
		} while (count != 0);

		PEAA23A2 top = KB89A51C.AE0693AA();
		// Pops the top value first and then the one beneath it, so this computes NOR: ~(a | b).
		// For example, 1100 and 1010 give ...0001.
		left = ~KB89A51C.AE0693AA().I70C8989();
		right = ~top.I70C8989();
		PEAA23A2 result = new G430389D(left & right);
		// The NOR result goes into slot -4 rather than onto the stack.
		KB89A51C.L89DBB34(-4, result);

		count = AD004B06.P125C2B0();
		do {
			index = AD004B06.F31E7C28();
			local = KB89A51C.HD0F6727(index);
			KB89A51C.H80E5739(local.J12218AC());
			count--;
		} while (count != 0);

		top = KB89A51C.AE0693AA();
		left = ~KB89A51C.AE0693AA().I70C8989();
		right = ~top.I70C8989();
		KB89A51C.H80E5739(new G430389D(left & right));

		count = AD004B06.P125C2B0();
		do {
			index = AD004B06.F31E7C28();
			local = KB89A51C.HD0F6727(index);
			KB89A51C.H80E5739(local.J12218AC());
			count--;
		} while (count != 0);

		top = KB89A51C.AE0693AA();
		left = ~KB89A51C.AE0693AA().I70C8989();
		right = ~top.I70C8989();
		// ~a | ~b is NAND. Masking its complement with ~c below leaves ~c & (a & b).
		result = new G430389D(left | right);

		left = ~KB89A51C.AE0693AA().I70C8989();
		right = ~result.I70C8989();
		KB89A51C.H80E5739(new G430389D(left & right));

		index = AD004B06.F31E7C28();
		local = KB89A51C.HD0F6727(index);
		KB89A51C.H80E5739(local.J12218AC());
	}
	private void OD933135() {
		// The popped value is discarded; only the three pushes below remain.
		KB89A51C.AE0693AA();
		int value = AD004B06.I0B3001D();
		KB89A51C.H80E5739(new D6292AA6(I6BBFA37(value)));
		value = AD004B06.I0B3001D();
		KB89A51C.H80E5739(new BF3E65B1(value));
		value = AD004B06.I0B3001D();
		KB89A51C.H80E5739(new D6292AA6(I6BBFA37(value)));
	}
	private void NB810213() {
		var first = KB89A51C.AE0693AA();
		var second = KB89A51C.AE0693AA();
		PEAA23A2 combined = new G22973B1(first.O49ED917(), second);
		KB89A51C.H80E5739(combined.AC13D431());
	}
}
