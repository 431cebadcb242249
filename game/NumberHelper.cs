using System.Globalization;

public static class NumberHelper
{
    /// <summary>
    /// Damage text: whole numbers up to four digits (10 gives "10"), larger values as mantissa
    /// and exponent (12345 gives "1.23e4").
    /// </summary>
    public static string ToStringScientific(float value)
    {
        if (System.Math.Abs(value) < 10000f)
        {
            return value.ToString("0", CultureInfo.InvariantCulture);
        }
        return value.ToString("0.##e0", CultureInfo.InvariantCulture);
    }
}
