/*
 * Pool of tap texts that puts each returned text back under spawnParent.
 */
using UnityEngine;

public sealed class TapTextPool : BasePool<TapText>
{
	public sealed override TapText Pop()
	{
		return base.Pop();
	}

	public sealed override void Push(TapText obj)
	{
		obj.transform.SetParent(spawnParent);
		base.Push(obj);
	}
}
