public static class MathEx
{
    /// <summary>
    /// -1, 0 or 1; values within epsilon of zero count as zero.
    /// </summary>
    public static int SignI(float value, float epsilon)
    {
        if (value > epsilon)
            return 1;
        if (value < -epsilon)
            return -1;
        return 0;
    }
}
