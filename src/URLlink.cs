/*
 * Opens url and recolours the label and its line images with usedColor to mark the link as used.
 */
using UnityEngine;
using UnityEngine.UI;

public class URLlink : MonoBehaviour
{
    public Color usedColor;
    public Text text;
    public Image[] lines;
	public string url;
	
	public void OpenURL()
	{
		text.color = usedColor;
		foreach(var item in lines)
		{
			item.color = usedColor;
		}
		Application.OpenURL(url);
	}
}
