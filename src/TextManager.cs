/*
 * Wraps a TextMeshPro text so callers can set its content, color and an inline sprite icon in one
 * call.
 */
using UnityEngine;
using TMPro;

public class TextManager : MonoBehaviour 
{
	public TMP_Text text;

	void Start()
	{
	}

	/// <summary>
	/// Runs when the component is added or reset in the editor and fills in the text reference.
	/// </summary>
	void Reset()
	{
		text = GetComponent<TMP_Text>();
	}

	public void SetText(string text)
	{
		this.text.text = text;
	}

	public void SetText(string text, IconIndex index)
	{
		// The text is a format string whose {0} receives the sprite tag. Literal braces must be
		// doubled, or string.Format throws.
		var stringIndex = string.Format("<sprite={0}>", (int)index);
		this.text.text = string.Format(text, stringIndex);
	}

	public void SetText(string text, IconIndex index, int sizeChange)
	{
		// Icon value 3 with sizeChange -5 gives <size=-5><sprite=3></size>.
		var stringIndex = string.Format("<size={1}><sprite={0}></size>", (int)index, sizeChange);
		this.text.text = string.Format(text, stringIndex);
	}

	public void SetText(string text, Color color)
	{
		this.text.text = text;
		this.text.color = color;
	}
	
	public void SetText(string text, Color color, IconIndex index)
	{
		var stringIndex = string.Format("<sprite={0}>", (int)index);
		this.text.text = string.Format(text, stringIndex);
		this.text.color = color;
	}

	public void SetText(string text, Color color, IconIndex index, int sizeChange)
	{
		var stringIndex = string.Format("<size={1}><sprite={0}></size>", (int)index, sizeChange);
		this.text.text = string.Format(text, stringIndex);
		this.text.color = color;
	}
}
