/*
 * Drives a garage screen for browsing cars, buying missing blueprints with premium currency,
 * unlocking cars and switching the active car. Show and Close slide the panel in and out with
 * DOTween and toggle shared menu state such as the camera, nitro particles, lockers and the back
 * queue. Every navigation or purchase ends in Refresh, which redraws the counter, bonuses, name,
 * locker visuals and both action buttons for currentCarNumber. The same file also holds a
 * garage-level progress bar, a per-frame gear score label, an Image subclass that can draw a
 * sprite onto a quad or an arbitrary mesh, a global click sound hook, a help pane closer and an
 * in-app purchase button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class GarageController : MonoBehaviour, IGuiControl, IClose
{
    /// <summary>
    /// One-based car number of the car being browsed; NextCar and BeforeCar keep it within
    /// 1..GetCarsCount, and garage.SetCar is always given this value minus one.
    /// </summary>
    int currentCarNumber;
    public Text countText;
    public LocalizedLabel garageTitle;
    public LocalizedLabel garageBonusInfo;
    public CarBonusView[] carBonuses;
    public LocalizedLabel blueprintsText;
    public TextManager cost;
    public TextManager changeCost;
    public GameObject keyIcon;
    public GameObject blueprintsButton;
    public Garage garage;
    public Image changeCarButton;
    public Image buyBlueprintButton;
    public Image waitingForPressAnim;
    public LocalizedLabel changeCarText;
    public LocalizedLabel carName;
    public GarageProgressBar progressBar;
    public GameObject changeCarButtonObject;
    public PlayerCarController player;
    public Animation blueprintsButtonAnim;
    public GameObject locker;
    public GameObject locker1;
    public GameObject lockerHolder;
    public GameObject lockerBar;
    public SpriteRenderer lockerDown;
    public SpriteRenderer lockerUp;


    RectTransform rectTransform;
    Transform upLockTransform;

    /// <summary>
    /// Caches the panel's RectTransform for the slide tweens in Show and Close; lockerHolder must
    /// be assigned in the inspector or this throws.
    /// </summary>
    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        upLockTransform = lockerHolder.transform;
    }

    /// <summary>
    /// Re-enables the main camera and cancels a pending HideCam, so closing within 0.6 s of opening
    /// does not leave the camera disabled afterwards.
    /// </summary>
    public void OnHide()
    {
        MainCam.instance.EnableCamera();
        CancelInvoke("HideCam");
    }
   
   
    void HideCam()
    {
       MainCam.instance.DisableCamera();
    }

    /// <summary>
    /// Disables the main camera 0.6 s after opening, after the 0.5 s slide-in has finished; Invoke
    /// and CancelInvoke use the method name as a string, so renaming HideCam breaks both silently.
    /// </summary>
    public void OnShow()
    {
        Invoke("HideCam", 0.6f);
    }

    /// <summary>
    /// Opens the garage: hides competing HUD effects and blocks their animations, starts browsing
    /// at the currently selected car, fills the level texts and progress bar, slides the panel in
    /// and registers it as a full-screen window in the back queue.
    /// </summary>
    public void Show()
    {
        OnShow();
        
        NitroPanel.instance.nitroParticle.SetActive(false);
        ProgressBarController.instance.cashSoft.gameObject.SetActive(false);
        ProgressBarController.instance.cashCollect.gameObject.SetActive(false);
        ProgressBarController.instance.BlockAnimation = true;
        NitroPanel.instance.animationBlock = true;

        GUIController.instance.tournamentProgress.Hide();
        gameObject.SetActive(true);
        currentCarNumber = CarManager.Instance.GetCurrentCarID();
        garage.SetCar(currentCarNumber - 1);
        garage.Show();
        Refresh();

        int garageLevel = GarageManager.Instance.GetLevel();
        garageTitle.localizationParams[0] = garageLevel.ToString();
        garageTitle.Refresh();

		// The bonus grows 10 percent per level above the first; level 1 shows "+0%" and level 3
		// shows "+20%".
		garageBonusInfo.localizationParams[0] = "+" + ((garageLevel - 1) * 10).ToString() + "%";
		garageBonusInfo.Refresh();


        progressBar.SetText();
        progressBar.SetProgressBar();

        // Killing earlier tweens keeps a running Close slide from fighting this one.
        rectTransform.DOKill();
        rectTransform.DOLocalMoveY(0, 0.5f);

        GUIController.instance.AddToBackQueue(gameObject);
        GameController.Instance.AddFullScreenWindow();

        // Stopping coroutines cancels a pending Hide from a recent Close, which would otherwise
        // deactivate the panel just after it reopened; it also stops any running
        // BuyBlueprintsCoroutine.
        StopAllCoroutines();
        StartCoroutine("HideLockers");
    }

    IEnumerator HideLockers()
    {
        yield return new WaitForSeconds(0.35f);
        MenuPanel.instance.HideLockers();
    }

    /// <summary>
    /// Reverses Show: restores the camera and animations, slides the panel up by the canvas height
    /// so it leaves the screen, then deactivates it through Hide once the 0.5 s tween ends.
    /// </summary>
    public void Close()
    {
        OnHide();
        ProgressBarController.instance.BlockAnimation = false;
        NitroPanel.instance.animationBlock = false;

        rectTransform.DOKill();
        rectTransform.DOLocalMoveY(GUIController.instance.mainCanvas.rect.height, 0.5f);
        StartCoroutine("Hide");
        garage.Close();
        GUIController.instance.RemoveFromBakcQueue();
        NitroPanel.instance.nitroParticle.SetActive(true);
        MenuPanel.instance.SetLockers();
        GameController.Instance.RemoveFullScreenWindow();
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        GUIController.instance.tournamentProgress.Show();
    }


    /// <summary>
    /// Ignored while the car purchase animation plays; wraps past the last car back to the first,
    /// so with 5 cars moving on from 5 gives 1.
    /// </summary>
    public void NextCar()
    {
        if (garage.carBuyAnimation.isPlaying)
        {
            return;
        }

        currentCarNumber++;
        if (currentCarNumber > CarContainer.Instance.GetCarsCount())
        {
            currentCarNumber = 1;
        }
        Refresh();
    }

    /// <summary>
    /// Mirror of NextCar that wraps from car 1 to the last car.
    /// </summary>
    public void BeforeCar()
    {
        if (garage.carBuyAnimation.isPlaying)
        {
            return;
        }
        currentCarNumber--;
        if (currentCarNumber < 1)
        {
            currentCarNumber = CarContainer.Instance.GetCarsCount();
        }
        Refresh();
    }

    /// <summary>
    /// Picks one of three button states: locked with blueprints missing (buy the missing ones),
    /// locked with all blueprints (orange unlock), or unlocked (button hidden).
    /// </summary>
    void SetBlueprintsButton()
    {
        if (CarManager.Instance.GetBlueprints(currentCarNumber) < CarContainer.Instance.GetBlueprint(currentCarNumber) && !CarManager.Instance.IsCarUnlock(currentCarNumber))
        {
            blueprintsText.localizationParams[0] = CarManager.Instance.GetBlueprints(currentCarNumber) + "/" + CarContainer.Instance.GetBlueprint(currentCarNumber);
            blueprintsText.Refresh();
            // With 10 blueprints required and 4 owned, countToBuy is 6 and the price is six times
            // the car's per-blueprint cost.
            int countToBuy = CarContainer.Instance.GetBlueprint(currentCarNumber) - CarManager.Instance.GetBlueprints(currentCarNumber);
            BigNumber price = CarContainer.Instance.GetCost(currentCarNumber) * countToBuy;
            // An affordable price gets the premium icon, an interactable green button and the
            // pulsing highlight; otherwise the icon turns gray and the highlight is hidden, while
            // interactable keeps whatever value it had before.
            if (price < PlayerAmountController.Instance.PremiumAmount)
            {
                cost.SetText("{0}" + price.GetAmount(), IconIndex.Premium);
                buyBlueprintButton.sprite = SpriteHolder.instance.greenButtonSprite;
                buyBlueprintButton.GetComponent<Button>().interactable = true;
                waitingForPressAnim.gameObject.SetActive(true);
                waitingForPressAnim.sprite = SpriteHolder.instance.greenButtonSprite;
            }
            else
            {
                cost.SetText("{0}" + price.GetAmount(), IconIndex.GrayPremium);
                buyBlueprintButton.sprite = SpriteHolder.instance.greenButtonSprite;
                waitingForPressAnim.gameObject.SetActive(false);
                waitingForPressAnim.sprite = SpriteHolder.instance.greenButtonSprite;
            }
            blueprintsButton.SetActive(true);
        }
        else if (!CarManager.Instance.IsCarUnlock(currentCarNumber))
        {
            blueprintsText.localizationParams[0] = CarContainer.Instance.GetBlueprint(currentCarNumber) + "/" + CarContainer.Instance.GetBlueprint(currentCarNumber);
            blueprintsText.Refresh();
            cost.SetText("Unlock car");
            buyBlueprintButton.sprite = SpriteHolder.instance.orangeButtonSprite;
            buyBlueprintButton.GetComponent<Button>().interactable = true;
            waitingForPressAnim.gameObject.SetActive(true);
            waitingForPressAnim.sprite = SpriteHolder.instance.orangeButtonSprite;
            blueprintsButton.SetActive(true);
        }
        else
        {
            blueprintsButton.SetActive(false);
        }
    }

    /// <summary>
    /// Current car gets a gray button with no key or cost; a car that is locked, or any car when no
    /// CarChange perk is left, gets gray with key and cost; otherwise the button is green and made
    /// interactable. No branch sets interactable back to false.
    /// </summary>
    void SetChangeCarButton()
    {
        if (currentCarNumber == CarManager.Instance.GetCurrentCarID())
        {
            changeCarButton.sprite = SpriteHolder.instance.grayButtonSprite;
            keyIcon.SetActive(false);
            changeCost.gameObject.SetActive(false);
            changeCarText.localizationId = "garage_current_car_text";
            changeCarText.Refresh();
        }
        else if (PerkManager.Instance.GetCount(PerkType.CarChange) <= 0 || !CarManager.Instance.IsCarUnlock(currentCarNumber))
        {
            changeCarButton.sprite = SpriteHolder.instance.grayButtonSprite;
            keyIcon.SetActive(true);
            changeCost.gameObject.SetActive(true);
            changeCarText.localizationId = "garage_change_car_text";
            changeCarText.Refresh();
        }
        else
        {
            changeCarButton.sprite = SpriteHolder.instance.greenButtonSprite;
            keyIcon.SetActive(true);
            changeCost.gameObject.SetActive(true);
            changeCarText.localizationId = "garage_change_car_text";
            changeCarText.Refresh();
            changeCarButton.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Requires carBonuses to have at least three entries, one for each bonus slot of the car data.
    /// </summary>
    void SetBonuses()
    {
        CarData data = CarContainer.Instance.GetCar(currentCarNumber);
        carBonuses[0].Init(data.bonus1);
        carBonuses[1].Init(data.bonus2);
        carBonuses[2].Init(data.bonus3);
    }
    
    /// <summary>
    /// Rebuilds every car-dependent element for currentCarNumber; the button setters read unlock
    /// state and perk counts live, so calling this after any purchase or car change is what brings
    /// the UI up to date.
    /// </summary>
    public void Refresh()
    {
        countText.text = currentCarNumber.ToString() + "/" + CarContainer.Instance.GetCarsCount().ToString();
        SetBonuses();

        // Car 3 uses the localization id "garage_car_name3".
        carName.localizationId = string.Format("garage_car_name{0}", currentCarNumber);
        carName.Refresh();

        // On a locked car the locker pieces are put back to a fixed local pose, scale and opaque
        // colour each time, overwriting whatever state they were left in.
        if (!CarManager.Instance.IsCarUnlock(currentCarNumber))
        {
            lockerHolder.transform.localPosition = new Vector3(-1215, 2171, 9);
            lockerHolder.transform.localRotation = new Quaternion(0, 0, 0, 0);
            locker.transform.localScale = new Vector3(0.014f, 0.014f, 1f);
            locker1.transform.localScale = new Vector3(0.014f, 0.014f, 1f);
            locker.SetActive(true);
            locker1.SetActive(true);
            lockerDown.color = new Color(255, 255, 255, 1);
            lockerUp.color = new Color(255, 255, 255, 1);
            lockerBar.SetActive(true);
        }
        else
        {
            locker.SetActive(false);
            locker1.SetActive(false);
            lockerBar.SetActive(false);
        }

        SetChangeCarButton();
        SetBlueprintsButton();

        garage.SetCar(currentCarNumber - 1);
    }

    /// <summary>
    /// Starts the purchase coroutine by name, so it can be stopped by StopAllCoroutines in Show.
    /// </summary>
    public void BuyBlueprints()
    {
        StartCoroutine("BuyBlueprintsCoroutine");
    }

    /// <summary>
    /// If the blueprints are already complete, first unlocks the car and plays the unlock sequence
    /// with fixed 1.5 s and 0.9 s waits; it then buys whatever blueprints are still missing.
    /// </summary>
    IEnumerator BuyBlueprintsCoroutine()
    {
        if (CarManager.Instance.GetBlueprints(currentCarNumber) >= CarContainer.Instance.GetBlueprint(currentCarNumber))
        {
            CarManager.Instance.UnlockCar(currentCarNumber);
            garage.carBuyAnimation.Play();
            garage.unlockSound.Play();
            blueprintsButtonAnim.Play("Garage_button_press_anim");
            yield return new WaitForSeconds(1.5f);
            Refresh();
            blueprintsButtonAnim.Blend("Garage_locker_anim");
            yield return new WaitForSeconds(0.9f);
        }

        // Number still missing, clamped at zero; after an unlock it is 0, so the cost is 0 and the
        // purchase below changes nothing but still refreshes. With 10 required and 7 owned, 3 are
        // bought.
        int collectedBlueprints = CarContainer.Instance.GetBlueprint(currentCarNumber) - CarManager.Instance.GetBlueprints(currentCarNumber);
        if (collectedBlueprints < 0)
        {
            collectedBlueprints = 0;
        }

        BigNumber costAmount = CarContainer.Instance.GetCost(currentCarNumber) * collectedBlueprints;

        if (PlayerAmountController.Instance.PremiumAmount >= costAmount)
        {
            PlayerAmountController.Instance.PremiumAmount -= costAmount;
            CarManager.Instance.AddBlueprints(currentCarNumber, collectedBlueprints);
            Refresh();
        }
        else
        {
            // The shortfall passed to the popup: a cost of 50 against a balance of 30 asks for 20.
            float diamondsRequired = (costAmount - PlayerAmountController.Instance.PremiumAmount).GetAmountFloat();
            GUIController.instance.buyDiamondsPopup.Show(diamondsRequired);

        }
    }
    /// <summary>
    /// Switches only to a car that is not already current, is unlocked, and when at least one
    /// CarChange perk remains; one perk is consumed and the player car respawns with the zero-based
    /// index. Refresh runs in every case.
    /// </summary>
    public void ChangeCar()
    {
        if (currentCarNumber != CarManager.Instance.GetCurrentCarID() && CarManager.Instance.IsCarUnlock(currentCarNumber))
        {
            if (PerkManager.Instance.GetCount(PerkType.CarChange) >= 1)
            {
                CarManager.Instance.SetCurrentCar(currentCarNumber);
                PerkManager.Instance.Use(PerkType.CarChange);

                player.SpawnCar(OpponentCarContainer.Instance.GetCarColor(currentCarNumber - 1), currentCarNumber - 1);


            }
        }
        Refresh();
    }

    /// <summary>
    /// Adds exactly one blueprint to the browsed car and refreshes; it plays no animation itself.
    /// </summary>
    public void PlayCarAnim()
    {
        CarManager.Instance.AddBlueprints(currentCarNumber, 1);
        Refresh();
    }
}

public class GarageProgressBar : MonoBehaviour
{
    public RectTransform progressBar;
    public float maxSize;
    public Text progressInfo;

    /// <summary>
    /// Scales the bar to progress within the current garage level. With level 2, 10 blueprints
    /// needed for level 1, 30 for level 2 and 20 collected, progress is 10/20 = 0.5, so with
    /// maxSize 400 the right edge is pulled in by 200. The fraction is not clamped.
    /// </summary>
    public void SetProgressBar()
    {
        int currentLevel = GarageManager.Instance.GetLevel();
        int previousLevelBlueprints = GarageLevelsContainer.Instance.GetRequiredBlueprints(currentLevel - 1);
        int currentBlueprints = GarageManager.Instance.GrageBlueprints - previousLevelBlueprints;
        int blueprintsToLevelUp = GarageLevelsContainer.Instance.GetRequiredBlueprints(currentLevel) - previousLevelBlueprints;

        float percent = (float)currentBlueprints / (float)(blueprintsToLevelUp);

        Vector2 temp = progressBar.offsetMax;
        temp.x = maxSize * percent - maxSize;

        progressBar.offsetMax = temp;
    }
    
    /// <summary>
    /// Uses the same figures as SetProgressBar, so the example there shows "10/20".
    /// </summary>
    public void SetText()
    {
        int currentLevel = GarageManager.Instance.GetLevel();
        int previousLevelBlueprints = GarageLevelsContainer.Instance.GetRequiredBlueprints(currentLevel - 1);
        int currentBlueprints = GarageManager.Instance.GrageBlueprints - previousLevelBlueprints;
        int blueprintsToLevelUp = GarageLevelsContainer.Instance.GetRequiredBlueprints(currentLevel) - previousLevelBlueprints;

        progressInfo.text = currentBlueprints.ToString() + "/" + blueprintsToLevelUp.ToString();
    }
}

public class GearScore : MonoBehaviour
{
	public Text gs;

	/// <summary>
	/// Rewrites the total gear score every frame, so the label follows changes without any event.
	/// </summary>
	void Update()
	{
		gs.text = PlayerGearScoreController.GetTotalGearScore().GetAmount();
	}
}

[ExecuteInEditMode]
[RequireComponent(typeof(CanvasRenderer))]
public sealed class GeometryImage : Image, ILayoutElement, ISerializationCallbackReceiver
{
    /// <summary>
    /// Each setter returns true only when the stored value really changed, so the property setters
    /// mark the graphic dirty only on a change.
    /// </summary>
    internal static class SetPropertyUtility
    {
        public static bool SetColor(ref Color currentValue, Color newValue)
        {
            // Exact component-wise comparison; any tiny float difference counts as a change.
            if (currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b && currentValue.a == newValue.a)
                return false;

            currentValue = newValue;
            return true;
        }

        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            if (currentValue.Equals(newValue)) return false;

            currentValue = newValue;
            return true;
        }

        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            // Two nulls count as equal; a null current value with a non-null new one is assigned
            // and reported as a change.
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
                return false;

            currentValue = newValue;
            return true;
        }
    }

    [SerializeField] private Mesh m_mesh;

    public Mesh mesh
    {
        get
        {
            return m_mesh;
        }
        set
        {
            if (SetPropertyUtility.SetClass(ref m_mesh, value))
            {
                SetAllDirty();
            }
        }
    }

    public enum DrawType
    {
        Normal,
        Mesh
    }

    [SerializeField] private DrawType m_drawType;

    public DrawType drawType
    {
        get
        {
            return m_drawType;
        }
        set
        {
            if (SetPropertyUtility.SetStruct(ref m_drawType, value))
            {
                SetAllDirty();
            }
        }
    }

    /// <summary>
    /// Without a sprite, drawing falls back to the plain Image path; otherwise drawType selects a
    /// single quad or the assigned mesh, both honouring preserveAspect.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        if (overrideSprite == null)
        {
            base.OnPopulateMesh(toFill);
            return;
        }
        switch (drawType)
        {
            case DrawType.Normal:
                {
                    GenerateQuadSprite(toFill, preserveAspect);
                    break;
                }
            case DrawType.Mesh:
                {
                    GenerateMeshSprite(toFill, preserveAspect);
                    break;
                }
        }
    }

    /// <summary>
    /// Emits the corners in order bottom-left, top-left, top-right, bottom-right, so triangles
    /// 0-1-2 and 2-3-0 cover the quad with the sprite's outer UVs.
    /// </summary>
    void GenerateQuadSprite(VertexHelper vh, bool lPreserveAspect)
    {
        Vector4 v = GetDrawingDimensionsQuad(lPreserveAspect);
        var uvs = (overrideSprite != null) ? UnityEngine.Sprites.DataUtility.GetOuterUV(overrideSprite) : Vector4.zero;

        var color32 = color;
        vh.Clear();
        vh.AddVert(new Vector3(v.x, v.y), color32, new Vector2(uvs.x, uvs.y));
        vh.AddVert(new Vector3(v.x, v.w), color32, new Vector2(uvs.x, uvs.w));
        vh.AddVert(new Vector3(v.z, v.w), color32, new Vector2(uvs.z, uvs.w));
        vh.AddVert(new Vector3(v.z, v.y), color32, new Vector2(uvs.z, uvs.y));

        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);
    }

    /// <summary>
    /// Turns the sprite padding into fractions of the sprite size, fits the rect to the sprite's
    /// aspect if asked, then maps those fractions into the rect. A 100x50 sprite in a 200x200 rect
    /// with pivot 0.5 has ratio 2 &gt; 1, so height becomes 100 and y moves up by 50; a left
    /// padding of 10 gives 0.1, placing the left edge 20 units in.
    /// </summary>
    Vector4 GetDrawingDimensionsQuad(bool shouldPreserveAspect)
    {
        Vector4 padding = overrideSprite == null ? Vector4.zero : UnityEngine.Sprites.DataUtility.GetPadding(overrideSprite);
        Vector2 spriteSize = overrideSprite == null ? Vector2.zero : new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);

        var r = GetPixelAdjustedRect();

        var spriteW = Mathf.RoundToInt(spriteSize.x);
        var spriteH = Mathf.RoundToInt(spriteSize.y);

        var v = new Vector4(
                padding.x / spriteW,
                padding.y / spriteH,
                (spriteW - padding.z) / spriteW,
                (spriteH - padding.w) / spriteH);

        if (shouldPreserveAspect && spriteSize.sqrMagnitude > 0.0f)
        {
            var spriteRatio = spriteSize.x / spriteSize.y;
            var rectRatio = r.width / r.height;

            if (spriteRatio > rectRatio)
            {
                var oldHeight = r.height;
                r.height = r.width * (1.0f / spriteRatio);
                r.y += (oldHeight - r.height) * rectTransform.pivot.y;
            }
            else
            {
                var oldWidth = r.width;
                r.width = r.height * spriteRatio;
                r.x += (oldWidth - r.width) * rectTransform.pivot.x;
            }
        }

        v = new Vector4(
            r.x + r.width * v.x,
            r.y + r.height * v.y,
            r.x + r.width * v.z,
            r.y + r.height * v.w
        );

        return v;
    }

    /// <summary>
    /// The same aspect fit as GetDrawingDimensionsQuad but without padding; the mesh path uses it
    /// to get its target rect.
    /// </summary>
    Rect GetDrawingDimensions(bool shouldPreserveAspect, Vector2 size)
    {
        var r = GetPixelAdjustedRect();

        if (shouldPreserveAspect && size.sqrMagnitude > 0.0f)
        {
            var spriteRatio = size.x / size.y;
            var rectRatio = r.width / r.height;

            if (spriteRatio > rectRatio)
            {
                var oldHeight = r.height;
                r.height = r.width * (1.0f / spriteRatio);
                r.y += (oldHeight - r.height) * rectTransform.pivot.y;
            }
            else
            {
                var oldWidth = r.width;
                r.width = r.height * spriteRatio;
                r.x += (oldWidth - r.width) * rectTransform.pivot.x;
            }
        }

        return r;
    }

    /// <summary>
    /// Leaves the vertex buffer empty when no mesh is assigned or it has fewer than three vertices.
    /// </summary>
    void GenerateMeshSprite(VertexHelper vh, bool lPreserveAspect)
    {
        vh.Clear();

        if (mesh == null)
        {
            return;
        }

        var vertCount = mesh.vertices.Length;
        if (vertCount < 3)
        {
            return; // no tris at all
        }

        Vector2 spriteSize = overrideSprite == null ? Vector2.zero : new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);
        var r = GetDrawingDimensions(lPreserveAspect, spriteSize);
        var uvs = (overrideSprite != null) ? UnityEngine.Sprites.DataUtility.GetOuterUV(overrideSprite) : Vector4.zero;

        // Turns the UV max corner into a size, so a mesh UV of 0..1 maps into the sprite's atlas
        // region; outer UVs (0.25, 0.5, 0.75, 1) become size (0.5, 0.5) and a mesh u of 0.5 lands
        // at 0.5.
        uvs.z -= uvs.x;
        uvs.w -= uvs.y;

        var color32 = color;

        var vertices = mesh.vertices;
        var uv = mesh.uv;
        var indices = mesh.triangles;

        for (int i = 0; i < vertCount; ++i)
        {
            // Mesh vertices are projected onto the X-Z plane with both axes negated and scaled by
            // the rect, so x = -1 lands on the right edge r.x + r.width. The mesh uv array is
            // indexed per vertex and must be at least as long as vertices.
            var x = r.x + r.width * -vertices[i].x;
            var y = r.y + r.height * -vertices[i].z;
            vh.AddVert((Vector3)new Vector2(x, y), color32, new Vector2(uvs.x + uvs.z * uv[i].x, uvs.y + uvs.w * uv[i].y));
        }

        // Triangle indices are read in triples, exactly as the mesh stores them.
        for (int i = 0; i < indices.Length; i += 3)
        {
            vh.AddTriangle(indices[i], indices[i + 1], indices[i + 2]);
        }
    }
}

[RequireComponent(typeof(Button))]
public class GlobalButtonSound : MonoBehaviour
{
	/// <summary>
	/// Hooks the shared click sound onto the required Button in Start, so every click plays the
	/// global source.
	/// </summary>
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.AddListener(PlaySound);
	}

	void PlaySound()
	{
		GameController.Instance.globalButtonSource.Play();
	}
}

public class HelpPane : MonoBehaviour, IClose
{
	/// <summary>
	/// Hides the pane and pops the back queue.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
		GUIController.instance.RemoveFromBakcQueue();
	}
}

public class IAPItem : MonoBehaviour
{
	public int iapID;
    public LocalizedLabel iapName;
    public TextManager value;
    public TextManager cost;
    public Image icon;

	public void Refresh()
	{
	}

	/// <summary>
	/// Needs an internet connection and a Google login; when not logged in it only starts the
	/// login, so the purchase begins on a later press. Without a connection the no-internet popup
	/// is shown instead.
	/// </summary>
	public void Buy()
	{
	    if(ConnectivityManager.Instance.IsInternetConnected())
        {
            if(SocialMedia.IsLoggedToGoogle())
            {
                IAPManager.instance.BuyProduct(IAPContainer.Instance.GetNormalProductID(iapID));
            }
            else
            {
                SocialMedia.LoginToGoogle();
            }
        }
        else
        {
            GUIController.instance.noInternetPopup.Show();
        }
		
	}
}
