/*
 * Represents large game quantities as a float mantissa and a power-of-ten exponent, held in
 * anti-cheat obscured types, plus a cached display number and suffix. Values are parsed from
 * strings like "1.5E+6" or suffixed ones like "1.5K". Operators returning a UnitAmount rescale one
 * operand to the other's exponent, renormalize with GetENotationMultiplyingFactor and rebuild the
 * display cache with RecalculaPrefix. UnitsDataController separately stores BigNumber values in
 * PlayerPrefsController under keys built from the unit type name.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;
using System;
using System.Collections.Generic;

[System.Serializable]
public class UnitAmount
{
	/// <summary>
	/// Mantissa: renormalizing brings its magnitude below 10, and up to at least 1 unless the
	/// exponent reaches 0.
	/// </summary>
	public ObscuredFloat eNotationAmount;
	public ObscuredInt eNotationMultiplyingFactor;

	//Not a serialized member:
	private float amount;
	/// <summary>
	/// amount and prefix are derived by RecalculaPrefix: the mantissa is shifted by the exponent
	/// modulo 3, with one suffix per group of three. For example, 1.5 with exponent 7 shows as 15
	/// with "M".
	/// </summary>
	private string prefix;
	public UnitType unitType;

	public UnitAmount(UnitType _unitType)
	{
		unitType = _unitType;
		eNotationAmount = 0f;
		eNotationMultiplyingFactor = 0;
		amount = 0f;
		RecalculaPrefix();
	}

	public UnitAmount(UnitAmount _unitAmount)
	{
		unitType = _unitAmount.unitType;
		eNotationAmount = _unitAmount.eNotationAmount;
		eNotationMultiplyingFactor = _unitAmount.eNotationMultiplyingFactor;
		amount = _unitAmount.amount;
		prefix = _unitAmount.prefix;
		RecalculaPrefix();
	}

	/// <summary>
	/// Creates a UnitAmount based on the E notation string.
	/// </summary>
	/// <param name="data">Data.</param>
	public UnitAmount(string _eNotation, UnitType _unitType)
	{
		unitType = _unitType;
		// Commas become points, so "1,5K" reads as 1.5; with the invariant culture used below,
		// this also reads back a comma-formatted mantissa.
		_eNotation = _eNotation.Replace (",", ".");
		//If the string on input had the E notation type, it's easy to convert it.
		if(_eNotation.Contains("E"))
		{
			// Contains is case-sensitive, so only an upper-case E takes this path and the "ee"
			// suffix goes to the suffix parser. Example: "1.5E+6" splits into "1.5" and "+6",
			// giving mantissa 1.5 and exponent 6.
			float value;
			float.TryParse (_eNotation.Split(new char[]{'E'}, StringSplitOptions.RemoveEmptyEntries)[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
			eNotationAmount = value;
			int resultMG;
			if(int.TryParse(_eNotation.Split(new char[]{'E'}, StringSplitOptions.RemoveEmptyEntries)[1].TrimStart('+'), out resultMG))
				eNotationMultiplyingFactor = resultMG;
		}
		//If not, we need to calculate the data and convert it into the E notation equivalent in the corresponding variables.
		else
		{
			// Example: "2.5K" loses its suffix to give 2.5, and GetMultiplierFromString sets
			// exponent 3. No normalization happens here, so "1500" keeps mantissa 1500 and
			// exponent 0.
			string editedString = RemoveLetters(_eNotation);
			float result;
			if (float.TryParse(editedString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
				eNotationAmount = result;
			
			amount = eNotationAmount;
			GetMultiplierFromString(_eNotation);
		}
		RecalculaPrefix();

	}

	/// <summary>
	/// Strips at most two trailing letters: the last one if the string is longer than one
	/// character, and the one before it too if the string is longer than two. So "3bb" becomes "3",
	/// while a lone "K" is kept.
	/// </summary>
	private string RemoveLetters(string data)
	{
		int lettersCount = 0;

		if(data.Length>1 && Char.IsLetter(data[data.Length-1]))
		{
			if(data.Length>2 && Char.IsLetter(data[data.Length-2]))
				lettersCount++;
			lettersCount++;
		}
		return data.Substring(0,data.Length-lettersCount);
	}

	public UnitType GetUnitType()
	{
		return unitType;
	}

	public override bool Equals (object obj)
	{
		return base.Equals (obj);
	}

	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}

	/// <summary>
	/// Moves powers of ten between mantissa and exponent without changing the value. For example,
	/// 25 with exponent 3 becomes 2.5 with exponent 4, and 0.05 with exponent 1 becomes 0.5 with
	/// exponent 0, stopping there because the exponent is never lowered below zero.
	/// </summary>
	private void GetENotationMultiplyingFactor()
	{
		while (eNotationAmount<1 && eNotationAmount>-1 && eNotationMultiplyingFactor>0)
		{
			eNotationAmount *= 10;
			eNotationMultiplyingFactor--;
		}
		while (eNotationAmount>=10 || eNotationAmount <-10)
		{
			eNotationAmount /=10;
			eNotationMultiplyingFactor++;
		}
	}

	/// <summary>
	/// Zero is handled apart because the "#.##" pattern prints nothing for zero; other values keep
	/// at most two decimals, so 15.678 with "M" gives "15.68M".
	/// </summary>
	public string GetAmount()
	{
		if (amount == 0)
			return amount.ToString ();
		return amount.ToString("#.##") + prefix;
	}

	/// <summary>
	/// Reassembles the whole value as one float, e.g. 1.5 and 6 give 1500000; beyond float range
	/// this becomes infinity.
	/// </summary>
	public float GetAmountFloat()
	{
		return eNotationAmount * Mathf.Pow (10f, eNotationMultiplyingFactor);
	}

	public string GetSeparateAmount()
	{
		if (amount == 0)
			return amount.ToString ();
		// A new NumberFormatInfo has invariant settings, so "n" prints two decimals after a point,
		// with spaces grouping thousands: 1234.5 prints as "1 234.50".
		NumberFormatInfo provider = new NumberFormatInfo();
		provider.NumberGroupSeparator = " ";
		return amount.ToString ("n", provider) + prefix;
	}

	public string GetAmount(int digits)
	{
		return Math.Round (amount, digits).ToString () + prefix;
	}

	public string GetENotation()
	{
		string toReturn;
		toReturn = eNotationAmount.ToString() + "E+" + eNotationMultiplyingFactor;
		
		return toReturn;
	}

	public void RecalculaPrefix()
	{
		// The mantissa is rounded to as many decimals as the exponent, clamped to 0..15, except
		// for GearScore; at exponent 0 this leaves a whole number, so 2.7 becomes 3.
		if (unitType != UnitType.GearScore)
			eNotationAmount = (float)System.Math.Round (eNotationAmount, Mathf.Clamp (eNotationMultiplyingFactor, 0, 15));

		// From factor 93 up the suffix is the raw exponent, and amount is the unscaled mantissa.
		if (eNotationMultiplyingFactor >= 93)
		{
			prefix = "E+" + eNotationMultiplyingFactor;
			amount = eNotationAmount;
			return;
		}

		// Indices 0 to 30 cover exponents 0 to 92, so 93 is the first exponent past the table. For
		// example, exponent 7 gives index 2, "M".
		int index = eNotationMultiplyingFactor / 3;
		switch (index)
		{
		case 0:
			prefix = string.Empty;
			break;
		case 1:
			prefix = "K";
			break;
		case 2:
			prefix = "M";
			break;
		case 3:
			prefix = "B";
			break;
		case 4:
			prefix = "T";
			break;
		case 5:
			prefix = "aa";
			break;
		case 6:
			prefix = "bb";
			break;
		case 7:
			prefix = "cc";
			break;
		case 8:
			prefix = "dd";
			break;
		case 9:
			prefix = "ee";
			break;
		case 10:
			prefix = "ff";
			break;
		case 11:
			prefix = "gg";
			break;
		case 12:
			prefix = "hh";
			break;
		case 13:
			prefix = "ii";
			break;
		case 14:
			prefix = "jj";
			break;
		case 15:
			prefix = "kk";
			break;
		case 16:
			prefix = "ll";
			break;
		case 17:
			prefix = "mm";
			break;
		case 18:
			prefix = "nn";
			break;
		case 19:
			prefix = "oo";
			break;
		case 20:
			prefix = "pp";
			break;
		case 21:
			prefix = "qq";
			break;
		case 22:
			prefix = "rr";
			break;
		case 23:
			prefix = "ss";
			break;
		case 24:
			prefix = "tt";
			break;
		case 25:
			prefix = "uu";
			break;
		case 26:
			prefix = "vv";
			break;
		case 27:
			prefix = "ww";
			break;
		case 28:
			prefix = "xx";
			break;
		case 29:
			prefix = "yy";
			break;
		case 30:
			prefix = "zz";
			break;
		}
		// The remainder shifts the mantissa into the shown number: 1.5 with exponent 7 gives 1.5 ×
		// 10 = 15, displayed as 15M.
		amount = eNotationAmount * Mathf.Pow(10f,eNotationMultiplyingFactor % 3);
	}

	/// <summary>
	/// It compares the string which contains the prefix (such as 'K','M','B', and so forth),
	/// getting the proper multiplier out of it. This multiplier is used to set the E notation
	/// multiplying factor variable, so "1K" will have the ENotation variable set to 1E+3,
	/// something like that.
	/// </summary>
	/// <param name="data">Data.</param>
	public void GetMultiplierFromString(string data)
	{
		int lettersCount = 0;
		
		if(data.Length>1 && Char.IsLetter(data[data.Length-1]))
		{
			if(data.Length>2 && Char.IsLetter(data[data.Length-2]))
				lettersCount++;
			lettersCount++;
		}
		string prefix = data.Substring(data.Length-lettersCount, lettersCount);

		int result = 0;
		switch (prefix) 
		{
		case "":
			result = 0;
			break;
		case "K":
			result = 1;
			break;
		case "M":
			result = 2;
			break;
		case "B":
			result = 3;
			break;
		case "T":
			result = 4;
			break;
		case "aa":
			result = 5;
			break;
		case "bb":
			result = 6;
			break;
		case "cc":
			result = 7;
			break;
		case "dd":
			result = 8;
			break;
		case "ee":
			result = 9;
			break;
		case "ff":
			result = 10;
			break;
		case "gg":
			result = 11;
			break;
		case "hh":
			result = 12;
			break;
		case "ii":
			result = 13;
			break;
		case "jj":
			result = 14;
			break;
		case "kk":
			result = 15;
			break;
		case "ll":
			result = 16;
			break;
		case "mm":
			result = 17;
			break;
		case "nn":
			result = 18;
			break;
		case "oo":
			result = 19;
			break;
		case "pp":
			result = 20;
			break;
		case "qq":
			result = 21;
			break;
		case "rr":
			result = 22;
			break;
		case "ss":
			result = 23;
			break;
		case "tt":
			result = 24;
			break;
		case "uu":
			result = 25;
			break;
		case "vv":
			result = 26;
			break;
		case "ww":
			result = 27;
			break;
		case "xx":
			result = 28;
			break;
		case "yy":
			result = 29;
			break;
		case "zz":
			result = 30;
			break;
		}

		// Each suffix step is three powers of ten, so "bb" is step 6 and exponent 18; a suffix not
		// in the table falls to 0.
		eNotationMultiplyingFactor = result *3;
	}

	public static UnitAmount operator- (UnitAmount left, UnitAmount right)
	{
		UnitAmount result = new UnitAmount (left);
		// Right is aligned to left's exponent: 5E3 minus 2E2 scales 2 by 10^-1 to 0.2, giving
		// 4.8E3. If the result overflows to infinity, it becomes the negated right operand alone.
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		result.eNotationAmount = left.eNotationAmount - fraction;
		if (float.IsInfinity (result.eNotationAmount))
		{
			result.eNotationAmount = -right.eNotationAmount;
			result.eNotationMultiplyingFactor = right.eNotationMultiplyingFactor;
		}
		result.GetENotationMultiplyingFactor ();
		result.RecalculaPrefix();
		return result;
	}

	public static UnitAmount operator+ (UnitAmount left, UnitAmount right)
	{
		UnitAmount result = new UnitAmount (left);
		// Same alignment as subtraction; on overflow the result becomes the right operand, whose
		// exponent then far exceeds left's.
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		result.eNotationAmount = left.eNotationAmount + fraction;
		if (float.IsInfinity (result.eNotationAmount))
		{
			result.eNotationAmount = right.eNotationAmount;
			result.eNotationMultiplyingFactor = right.eNotationMultiplyingFactor;
		}
		result.GetENotationMultiplyingFactor ();
		result.RecalculaPrefix();
		return result;
	}

	public static UnitAmount operator + (float left, UnitAmount right)
	{
		// The float is first turned into a UnitAmount through its text, with right's unit type,
		// and then right is aligned to its exponent.
		UnitAmount result = new UnitAmount (left.ToString(), right.unitType);
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - result.eNotationMultiplyingFactor);
		result.eNotationAmount = result.eNotationAmount + fraction;
		if (float.IsInfinity (result.eNotationAmount))
		{
			result.eNotationAmount = right.eNotationAmount;
			result.eNotationMultiplyingFactor = right.eNotationMultiplyingFactor;
		}
		result.GetENotationMultiplyingFactor ();
		result.RecalculaPrefix();
		return result;
	}

	public static UnitAmount operator + (UnitAmount left, float right)
	{
		UnitAmount result = new UnitAmount (right.ToString(), left.unitType);
		float fraction = left.eNotationAmount * Mathf.Pow (10f, left.eNotationMultiplyingFactor - result.eNotationMultiplyingFactor);
		result.eNotationAmount = result.eNotationAmount + fraction;
		if (float.IsInfinity (result.eNotationAmount))
		{
			result.eNotationAmount = left.eNotationAmount;
			result.eNotationMultiplyingFactor = left.eNotationMultiplyingFactor;
		}
		result.GetENotationMultiplyingFactor ();
		result.RecalculaPrefix();
		return result;
	}

	public static UnitAmount operator * (UnitAmount left, float right)
	{
		UnitAmount result = new UnitAmount (left);
		// Only the mantissa is scaled and normalization moves the excess into the exponent: 5E3 ×
		// 4 = 20E3, which becomes 2E4.
		result.eNotationAmount = result.eNotationAmount * right;
		result.GetENotationMultiplyingFactor ();
		result.RecalculaPrefix();
		return result;
	}

	public static float operator / (UnitAmount left, UnitAmount right)
	{
		// Returns a plain ratio rather than a UnitAmount: 6E3 / 2E2 scales 2 to 0.2 and gives 30.
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		return left.eNotationAmount / fraction;
	}

	public static UnitAmount operator / (UnitAmount left, float right)
	{
		UnitAmount result = new UnitAmount(left);
		result.eNotationAmount = result.eNotationAmount / right;
		result.GetENotationMultiplyingFactor ();
		result.RecalculaPrefix();
		return result;
	}

	public static bool operator >= (UnitAmount left, UnitAmount right)
	{
		// Comparisons scale right into left's exponent and compare mantissas, so 1E5 >= 9E4
		// compares 1 with 0.9.
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		return left.eNotationAmount >= fraction;
	}

	public static bool operator <= (UnitAmount left, UnitAmount right)
	{
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		return left.eNotationAmount <= fraction;
	}

	public static bool operator > (UnitAmount left, UnitAmount right)
	{
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		return left.eNotationAmount > fraction;
	}

	public static bool operator < (UnitAmount left, UnitAmount right)
	{
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		return left.eNotationAmount < fraction;
	}

	public static bool operator == (UnitAmount left, UnitAmount right)
	{
		// If both are null, or both are same instance, return true.
		if (System.Object.ReferenceEquals (left, right))
		{
			return true;
		}

		// If one is null, but not both, return false.
		if (((object)left == null) || ((object)right == null))
		{
			return false;
		}
		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		return left.eNotationAmount == fraction;
	}

	public static bool operator != (UnitAmount left, UnitAmount right)
	{
		if (System.Object.ReferenceEquals (left, right))
		{
			return false;
		}
		
		// If one is null, but not both, return true.
		if (((object)left == null) || ((object)right == null))
		{
			return true;
		}

		float fraction = right.eNotationAmount * Mathf.Pow (10f, right.eNotationMultiplyingFactor - left.eNotationMultiplyingFactor);
		// Negates the same exact comparison, and with the null handling above, != is always the
		// opposite of ==.
		return !(left.eNotationAmount == fraction);
	}
}

/// <summary>
/// Persists BigNumber values as one PlayerPrefsController string per unit type, keyed by the enum
/// name followed by "eNotationAmount".
/// </summary>
public class UnitsDataController {

	/// <summary>
	/// Loads the big number.
	/// </summary>
	/// <returns>The big number.</returns>
	/// <param name="unitType">Unit type.</param>
	/// <param name="defaultENotationAmount">Default E notation amount.</param>
	public static BigNumber LoadBigNumber(UnitType unitType, string defaultENotationAmount = "0")
	{
		// When nothing is saved, the default text ("0" unless another is passed) is parsed
		// instead.
		string number = PlayerPrefsController.GetString (unitType.ToString () + "eNotationAmount", defaultENotationAmount);
		BigNumber result = new BigNumber (number);
		return result;
	}

	/// <summary>
	/// Saves the big number.
	/// </summary>
	/// <param name="unitAmount">Unit amount.</param>
	/// <param name="unitType">Unit type.</param>
	public static void SaveBigNumber(BigNumber unitAmount, UnitType unitType)
	{
		// Writes the text from GetSaveFormat, which LoadBigNumber later hands back to the
		// BigNumber constructor.
		PlayerPrefsController.SetString (unitType.ToString () + "eNotationAmount", unitAmount.GetSaveFormat ());
	}
}
