/*
 * Colours a card's text and pulses the alpha of a glow material according to cardType, from 1
 * (common) to 4 (legendary). Start picks the text and glow colours. Update rebuilds the glow
 * colour with a sine-driven alpha and writes it to the renderer's _TintColor. Type 1 assigns no
 * glow colour, so colorGlow keeps its default.
 */
using UnityEngine;

public class ColorGlows : MonoBehaviour {

     public TextMesh textColor;
     public Color CardCommonTextType1;
     public Color CardRareTextType2;
     public Color CardEpicTextType3;
     public Color CardLegendaryTextType4;
     
     public Renderer renColor;
     public Color CardRareType2;
     public Color CardEpicType3;
     public Color CardLegendaryType4;

     private Color colorGlow;

     public float sinMin = 0.2f;
     public float sinMax = 0.4f;

     private float aSin;
     private float aSinAdd;
     private float aSinClamp;

     [Range(1f, 10f)]
     public float sinSpeed = 2.5f;
     public int cardType;

     void Start() {
         switch (cardType)
         {
            case 1:
                textColor.color = CardCommonTextType1;
                break;
            case 2:
                textColor.color = CardRareTextType2;
                colorGlow = CardRareType2;
                 break;
             case 3:
                textColor.color = CardEpicTextType3;
                colorGlow = CardEpicType3;
                break;
             case 4:
                textColor.color = CardLegendaryTextType4;
                colorGlow = CardLegendaryType4;
                break;

        }
    }

    // Update is called once per frame
    void Update () {
        // Cards without a glow renderer only get their text coloured in Start.
        if (renColor == null)
            return;

        colorGlow = new Color(colorGlow.r, colorGlow.g, colorGlow.b, AlphaSin());

        renColor.material.SetColor("_TintColor", colorGlow);
        AlphaSin();
    }

     float AlphaSin () {
         aSinAdd += Time.deltaTime;
         // The sine is shifted from -1..1 to 0..1.
         aSin = (Mathf.Sin(aSinAdd * sinSpeed) + 1) * 0.5f;
         // The value is then scaled into sinMin..sinMax. Example: with the defaults, alpha swings
         // between 0.2 and 0.4.
         aSinClamp = aSin * (sinMax - sinMin) + sinMin;
         return aSinClamp;
     }
}
