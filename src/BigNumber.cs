/*
 * A double-valued number type for game amounts, stored in an ObscuredDouble from the anti-cheat
 * library, with arithmetic, comparison and display helpers. Its decimal exponent is computed
 * lazily by GetMultiplier and cached in a nullable field. GetAmount turns the value into short
 * text with a letter suffix for each power of a thousand. GetSaveFormat writes it in invariant E6
 * form, which the string constructor parses back. Ordering and the comparisons with doubles
 * truncate values first, while Equals compares the stored doubles exactly.
 */
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

[Serializable]
public struct BigNumber
{
    public ObscuredDouble val;

    /// <summary>
    /// Magnitudes below this count as zero in GetMultiplier and serve as the tolerance in the
    /// double equality operators.
    /// </summary>
    private const double epsilon = 1E-7;
    /// <summary>
    /// Scale used for the two-decimal truncation in FloorRoundedValue.
    /// </summary>
    private const double acurracy = 100;

    ObscuredInt  eNotationIndex 
    {
        get
        {
            // Null until first read. The copy constructor carries the cached exponent over, and
            // the other constructors leave it null.
            if (index == null)
            {
                index = GetMultiplier(val);
            }
            return index.Value;
        }
    }
    private ObscuredInt? index;

    public BigNumber(BigNumber number)
    {
        val = number.val;
        index = number.eNotationIndex;
    }

    public BigNumber(string s)
    {
        // Null, empty and unparsable text all yield 0.
        if (string.IsNullOrEmpty(s))
        {
            val = 0;
            index = null;
        }
        else
        {
            double temp;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out temp))
            {
                val = temp;
            }
            else
            {
                val = 0;
            }
            index = null;
        }
    }

    public BigNumber(double d)
    {
        val = d;
        index = null;
    }
    public BigNumber(int d)
    {
        val = Convert.ToInt32(d);
        index = null;
    }

    public int GetIndex()
    {
        return eNotationIndex;
    }
    public double GetValue()
    {
        return val;
    }
    double FlooredValue()
    {
        return Math.Floor(GetValue());
    }
    public double FloorRoundedValue()
    {
        // Truncates toward minus infinity at two decimals: 12.349 becomes 1234.9, then 1234, then
        // 12.34, and -1.231 becomes -1.24.
        var res = GetValue();
        res *= acurracy;
        res = Math.Floor(res);
        res /= acurracy;

        return res;
    }

    /// <summary>
    /// The index is the exponent divided by 3: entry 1 covers thousands, entry 2 millions, and 26
    /// double-letter entries follow T, for 31 entries in all.
    /// </summary>
    static readonly string[] suffix =
        new[]
			{
				string.Empty,
				// 10-3n
				"K",
				"M",
				"B",
				"T",
				// >boundary
				"aa",
				"bb",
				"cc",
				"dd",
				"ee",
				"ff",
				"gg",
				"hh",
				"ii",
				"jj",
				"kk",
				"ll",
				"mm",
				"nn",
				"oo",
				"pp",
				"qq",        
				"rr",        
				"ss",        
				"tt",        
				"uu",        
				"vv",        
				"ww",        
				"xx",        
                "yy",
                "zz"       


			};
    internal string GetAmount()
    {
        int index = GetIndex();
        if (index < 1)
        {
            // Below 10, including zero and negatives, the value is shown truncated to two
            // decimals.
            return FloorRoundedValue().ToString("0.##");
        }
        if (index == 1)
        {
            // From 10 up to 100 the value is truncated to one decimal: 57.68 / 0.1 = 576.8, cast
            // to 576, then 57.6.
            var res = (int)(GetValue() / 0.1) / 10.0;
            return res.ToString("0.##");
        }
        // Exponent 93 and up would pass the last suffix, so the general format with three
        // significant digits is used instead.
        if (index >= 93)
        {
            return val.ToString("G3");
        }

        // The two divisions together divide by 10^(3 * snIndex). For 45678, index 4 gives snIndex
        // 1, divider 100 and rem 10, so 45.678 shows as "45.68K". For 1234567, index 6 gives
        // divider 10^4 and rem 100, so it shows as "1.23M". Index 2 gives no suffix and both
        // divisors 1.
        int snIndex = index / 3;
        double divider = MyPow(10, index - 2);
        double rem = MyPow(10, 2 - (index % 3));


        double returnValue = GetValue() / divider / rem;
        return returnValue.ToString("0.##") + suffix[snIndex];
    }
    internal string GetSaveFormat()
    {
        // The invariant culture keeps the decimal point fixed, so 1234567 saves as
        // "1.234567E+006".
        return GetValue().ToString("E6", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Exponentiation by squaring. An exponent of 0 or less returns 1, and GetAmount only passes 0
    /// and up.
    /// </summary>
    static double MyPow(double num, int exp)
    {
        double result = 1.0;
        while (exp > 0)
        {
            if (exp % 2 == 1)
                result *= num;
            exp >>= 1;
            num *= num;
        }

        return result;
    }
    internal float GetAmountFloat()
    {
        float returnValue = Convert.ToSingle(val);

        return returnValue;
    }

    public static int GetMultiplier(double d)
    {
        int e = 0;

        // Works on the magnitude, so -250 and 250 both give 2.
        if (d < 0.0)
            d *= -1;

        // Near-zero and infinite values report exponent 0.
        if (d < epsilon || double.IsInfinity(d))
            return e;
        if (d < 1.0)
        {
            // Counts decimal shifts: 0.05 gives -2 and 1234 gives 3.
            for (; d < 1.0; d *= 10.0)
                e--;
        }
        else
        {
            for (; d >= 10.0; d /= 10.0)
                e++;
        }
        return e;
    }

    public override bool Equals(object o)
    {
        if (ReferenceEquals(this, o))       return true;
        if (ReferenceEquals(o, null))       return false;
        if (GetType() != o.GetType())       return false;

        var b = (BigNumber)o;
        return Equals(b);
    }
    public override int GetHashCode() { return val.GetHashCode(); }
    /// <summary>
    /// An exact comparison of the stored doubles, so 1.231 and 1.239 differ here although &lt;= and
    /// &gt;= treat them as equal.
    /// </summary>
    public bool Equals(BigNumber other) { return Equals(val, other.val); }

    public static explicit operator double(BigNumber x) { return x.val; }
    public static explicit operator float(BigNumber x) { return Convert.ToSingle(x.val); }
    public static implicit operator BigNumber(int value) { return new BigNumber(value); }
    public static implicit operator BigNumber(double value) { return new BigNumber(value); }
    public static BigNumber operator +(BigNumber left, BigNumber right) { return new BigNumber(left.val + right.val); }
    public static BigNumber operator +(BigNumber left, double right) { return new BigNumber(left.val + right); }
    public static BigNumber operator +(double left, BigNumber right) { return new BigNumber(left + right.val); }
    public static BigNumber operator -(BigNumber left, BigNumber right) { return new BigNumber(left.val - right.val); }
    public static BigNumber operator -(BigNumber left, double right) { return new BigNumber(left.val - right); }
    public static BigNumber operator -(double left, BigNumber right) { return new BigNumber(left - right.val); }

    public static BigNumber operator *(BigNumber left, BigNumber right) { return new BigNumber(left.val * right.val); }
    public static BigNumber operator *(BigNumber left, double right) { return new BigNumber(left.val * right); }
    /// <summary>
    /// The float factor is rounded to four decimals first, so 1.1f multiplies as 1.1 rather than as
    /// its float expansion.
    /// </summary>
    public static BigNumber operator *(BigNumber left, float right) { return new BigNumber(left.val * Math.Round(Convert.ToDouble(right), 4)); }
    public static BigNumber operator *(double left, BigNumber right) { return new BigNumber(left * right.val); }
    public static BigNumber operator *(float left, BigNumber right) { return new BigNumber(Math.Round(Convert.ToDouble(left), 4) * right.val); }

    public static BigNumber operator /(BigNumber left, BigNumber right) { return new BigNumber(left.val / right.val); }
    public static BigNumber operator /(BigNumber left, double right) { return new BigNumber(left.val / right); }

    /// <summary>
    /// Both sides are truncated to two decimals, so 1.239 &gt;= 1.231 compares 1.23 with 1.23 and
    /// is true.
    /// </summary>
    public static bool operator >=(BigNumber left, BigNumber right) { return left.FloorRoundedValue() >= right.FloorRoundedValue(); }
    public static bool operator >=(int left, BigNumber right) { return left >= right.FloorRoundedValue(); }
    public static bool operator <=(int left, BigNumber right) { return left <= right.FloorRoundedValue(); }
    public static bool operator <=(BigNumber left, BigNumber right) { return left.FloorRoundedValue() <= right.FloorRoundedValue(); }
    public static bool operator >(BigNumber left, BigNumber right) { return left.FloorRoundedValue() > right.FloorRoundedValue(); }
    public static bool operator <(BigNumber left, BigNumber right) { return left.FloorRoundedValue() < right.FloorRoundedValue(); }

    /// <summary>
    /// The double is floored to a whole number while the BigNumber keeps two decimals. So BigNumber
    /// 5 equals 5.7, but BigNumber 5.5 does not equal 5.5.
    /// </summary>
    public static bool operator ==(BigNumber left, double right) { return Math.Abs(left.FloorRoundedValue() - Math.Floor(right)) < epsilon; }
    public static bool operator !=(BigNumber left, double right) { return Math.Abs(left.FloorRoundedValue() - Math.Floor(right)) >= epsilon; }
    public static bool operator ==(double left, BigNumber right) { return Math.Abs(Math.Floor(left) - right.FloorRoundedValue()) < epsilon; }
    public static bool operator !=(double left, BigNumber right) { return Math.Abs(Math.Floor(left) - right.FloorRoundedValue()) >= epsilon; }

    public static bool operator ==(BigNumber world1, BigNumber world2)
    {
        if (ReferenceEquals(world1, world2))        return true;
        return world1.Equals(world2);
    }

    public static bool operator !=(BigNumber world1, BigNumber world2) { return !(world1 == world2); }
}
