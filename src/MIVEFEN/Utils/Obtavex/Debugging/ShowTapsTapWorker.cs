/*
 * A pooled tap marker: Init stores its resting position, pool index and sprite. TurnOn moves it to
 * a point and starts a fade, and when the fade ends the marker returns to rest and reports its
 * index to the manager as free.
 */
using System.Collections;
using UnityEngine;

namespace MIVEFEN.Utils.Obtavex.Debugging
{
	public class ShowTapsTapWorker : MonoBehaviour 
	{

		Coroutine blinker;	
		
		float blinkTime     = 2.0f;
		float maxBlinkTime  = 2.0f;
		
		Vector3 startPosition;
		int indexInCollection;
		
		Color color			= new Color(1, 1, 1, 1);
		
		SpriteRenderer sprite;
		ShowTaps manager;
		
		public void Init(int index, ShowTaps manager)
		{
			startPosition = transform.position;
			indexInCollection = index;
			
			sprite		= GetComponent<SpriteRenderer>();
			
			this.manager = manager;
		}
		
		public void TurnOn(Vector3 position)
		{
			// Stopping the running fade before it ends means a retapped marker reports itself free
			// only once.
			if(blinker != null)
			{
				transform.position = startPosition;
				StopCoroutine(blinker);
			}

			transform.position = position;
			blinkTime = maxBlinkTime;
			blinker = StartCoroutine(BlinkTime());
		}
		
		IEnumerator BlinkTime()
		{
			while(blinkTime > 0)
			{
				blinkTime -= Time.deltaTime;

				// Alpha is remaining time over maximum time, so 1.0 s left of 2.0 gives 0.5; Lerp
				// clamps the last negative remainder to 0.
				sprite.color = new Color(color.r, color.g, color.b, Mathf.Lerp(0.0f, 1.0f, blinkTime / maxBlinkTime));
				yield return null;
			}
			
			transform.position = startPosition;
			manager.RegisterFreeWroker(indexInCollection);
		}
		
	}
}
