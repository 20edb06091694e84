/// <summary>
/// Pairs a card's rarity with its index within that rarity. The == and != operators compare both
/// fields, while Equals and GetHashCode fall back to the default struct behaviour.
/// </summary>
public struct
	CardInformations
{
	public CardType type;
	public int index;

	public CardInformations(CardType type, int index)
	{
		this.type = type;
		this.index = index;
	}

	public override bool Equals(object obj)
	{
		return base.Equals(obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public static bool operator ==(CardInformations left, CardInformations right)
	{
		var a = left.type == right.type;
		var b = left.index == right.index;

		return a && b;
	}

	public static bool operator !=(CardInformations left, CardInformations right)
	{
		return !(left == right);
	}
}
