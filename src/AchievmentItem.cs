/*
 * Drives one row of the achievements panel: it shows the trophies, progress bar, reward text and
 * claim button for the achievement whose id was set through SetID. It reads that achievement's
 * state from achieType and AchievmentManager. UpdateButton and UpdateProgressBar redraw the row
 * from that state. Click claims an upgrade through the manager, plays the claim animation and asks
 * the panel controller to refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievmentItem : MonoBehaviour {

		public int id;
		public Image[] stars;
		public Image button;
		public LocalizedLabel description;
		public LocalizedLabel progressText;
		public TextManager reward;
		public AchievmentBase achieType;
		public AchievmentPaneController controller;
		public RectTransform progressBar;
		public Sprite hideCup;
		public Sprite goldCup;
		public GameObject fullBarAnim;
		public GameObject glows;
		public Animation buttonAnim;
		public Animation closeGroupAnim;
		public Animation cashAnim;
		public bool animBlock;
		public AudioSource trophySource;
		void Avake(){
			achieType = null;
			animBlock = false;
		}

		public void SetID (int id)
		{
			this.id = id;
		}

		public void UpdateButton(){

			button.sprite = SpriteHolder.instance.grayButtonSprite;

			if (achieType != null) {
				if (achieType.CanUpgrade ()) {
					button.sprite = SpriteHolder.instance.greenButtonSprite;
				}
				RefreshButton ();
			}

		}

		/// <summary>
		/// Does nothing when count exceeds the number of star images. Otherwise it resets every
		/// star to the hidden black cup, then turns the first count gold, so a count of 2 out of 3
		/// shows two gold cups and one black.
		/// </summary>
		public void SetStarts(int count){
				if (count <= stars.Length) {
						for (int i = 0; i < stars.Length; i++) {
								stars [i].sprite = hideCup;
								stars [i].color = Color.black;
						}
						for (int i = 0; i < count; i++) {
								stars [i].sprite = goldCup;
								stars [i].color = Color.white;
						}
				}
		}

		public void UpdateProgressBar(){
		float progress = 0;
		if(achieType != null){
			progress = achieType.GetProgress ();
			string txt = achieType.GetProgressText ();
			if (progressText.localizationId == txt) {
				progressText.Refresh ();
			} else {
				progressText.text = txt;
			}
			
		}

		// Progress is clamped to 1 and becomes the bar's x scale, so 0.4 draws the bar at 40
		// percent width. At completion the progress text is replaced and the full-bar effect shows
		// unless animBlock is set.
		if (progress >= 1 ) {
			fullBarAnim.SetActive (!animBlock);
			progressText.text = "COMPLETED";
			progress = 1;
		} else {
			fullBarAnim.SetActive (false);
		}

		Vector3 scale = progressBar.localScale;
		scale.x = progress;

		progressBar.localScale = scale;

		}

		public void Click(){
				if (achieType != null) {
						if (achieType.CanUpgrade ()) {
								// A coroutine runs up to its first yield inside StartCoroutine, so
								// PlayAnim reads the achievement level before UpgradeAchievment
								// changes it.
								StartCoroutine ("PlayAnim");
								AchievmentManager.Instance.UpgradeAchievment (id);
								controller.Refresh (false);
						}
				}
		}

		public void PlayAnimCoroutine(){
			trophySource.Play ();
			StartCoroutine ("PlayAnim");
		}

		IEnumerator PlayAnim(){
			glows.SetActive (true);
			buttonAnim.Play ();
			closeGroupAnim.Play ();
			cashAnim.Play ();
				stars[AchievmentManager.Instance.GetLevel(id)].GetComponentInParent<Animation>().Play();
				yield return new WaitForSeconds (cashAnim.clip.length);
			glows.SetActive (false);
		}

		public void RefreshButton ()
		{
		if (AchievmentManager.Instance.GetReward (id) != 0d) {
			if (!button.gameObject.activeSelf) {
				button.gameObject.SetActive (true);
			}
			if(achieType != null){
					if (achieType.CanUpgrade ()) {
						// The format keeps a literal {0} in front of the amount, so an amount of
						// 250 passes "{0}250" to SetText.
						reward.SetText (string.Format("{0}{1}","{0}",AchievmentManager.Instance.GetReward (id).GetAmount()), IconIndex.Premium);
				}
						else{
					 	reward.SetText(string.Format("{0}{1}","{0}",AchievmentManager.Instance.GetReward (id).GetAmount()), IconIndex.GrayPremium);
					}
			}

				} else {
			            button.gameObject.SetActive (false);
				}
		}
}
