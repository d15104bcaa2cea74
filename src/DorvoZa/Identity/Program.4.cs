
public partial class F29A8F0A
{
    /// <summary>
    /// Builds a target from two values fetched through KB89A51C.AE0693AA, then hands it a third;
    /// the seed and mix arithmetic only decides which steps run.
    /// </summary>
    private void C3AB7582()
    {
        // Keeps its default value unless the assignment inside both conditions runs.
        F29A8F0A.PEAA23A2 target = default;
        F29A8F0A.PEAA23A2 first;
        int mix;
        int seed = 1278900285;
        if (-(seed ^ -1440287177) <= seed + 412479004)
        {
            first = KB89A51C.AE0693AA();
            F29A8F0A.PEAA23A2 second = KB89A51C.AE0693AA();
            mix = seed >> (int)((uint)seed % (uint)~(seed - -804663258 >> -2111193470 % seed));
            if ((uint)(mix * (121277463 >>> mix) >>> 1 << ((mix | -979706332) % 162383145 ^ mix)) >= (uint)(sbyte)(seed * (int)((uint)mix % 2276518662u) >>> ((int)((uint)seed % 730565805u) << 18)))
            {
                // Combines the O49ED917 result of the first fetched value with the second.
                target = new F29A8F0A.G22973B1(first.O49ED917(), second);
                do
                {
                    seed = -2145181930 >> ((int)((uint)(1906346295 > mix ? 1 : 0) / (uint)seed) << (ushort)mix);
                    if ((int)((uint)(seed | 1) % (uint)seed) / (int)((uint)seed / ((uint)mix % (uint)~mix)) != 0)
                    {
                        // Returning here skips the final HCA004A9 call.
                        return;
                    }
                    seed = mix ^ seed | (mix < -1776882557 << seed ? 1 : 0);
                    mix -= (int)((uint)(seed & 783269125 ^ 613283873) % 3850754328u);
                }
                while (((seed < seed ? 1 : 0) % 34 >>> -566400450 % seed & (int)(102264373u / (uint)mix)) != 0);
            }
        }
        F29A8F0A.PEAA23A2 destination = target;
        // Fetches a new value instead of reusing the first, so HCA004A9 gets a value separate from
        // the wrapped one.
        first = KB89A51C.AE0693AA();
        destination.HCA004A9(first);
    }
}
