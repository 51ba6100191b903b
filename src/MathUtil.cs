using UnityEngine;

public static class MathUtil
{
    /// <summary>
    ///     Computes a hash for two numbers by Szudzik's function.
    /// </summary>
    public static long PerfectHash(int a, int b)
    {
        // Maps negatives to odd and non-negatives to even numbers, for example -1 to 1 and 1 to 2,
        // so the pairing only sees unsigned values.
        ulong A = (ulong) (a < 0 ? -2L * a - 1L : 2L * a);
        ulong B = (ulong) (b < 0 ? -2L * b - 1L : 2L * b);

        long C = (long) ((A >= B ? A * A + A + B : A + B * B) / 2);

        // The sign is flipped when a and b have different signs, keeping those results apart from
        // same-sign pairs.
        return (a < 0 && b < 0) || (a >= 0 && b >= 0) ? C : -C - 1;
    }
}
