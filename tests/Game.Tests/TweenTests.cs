using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TweenTests : GameTest
    {
        [Fact]
        public void TutorialPopupBobsUpAndDownAroundItsPlace()
        {
            var popup = new GameObject("popup");
            popup.SetActive(false);
            popup.AddComponent<TutorialPopupMover>();
            var rect = popup.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(10f, 20f);
            popup.SetActive(true);
            Frames(20);
            Assert.Equal(22.4f, rect.anchoredPosition.y, 1);
            Frames(30);
            Assert.InRange(rect.anchoredPosition.y, 17f, 20f);
            Assert.Equal(10f, rect.anchoredPosition.x);
        }

        [Fact]
        public void TutorialFingerSlidesToItsTargetAndStaysThere()
        {
            var finger = new GameObject("finger").AddComponent<FingerMover>();
            finger.rectTransform = finger.GetComponent<RectTransform>();
            finger.target = new GameObject("target").GetComponent<RectTransform>();
            finger.targets = new RectTransform[13];
            finger.setTarget(new Vector2(200f, -80f));
            Frames(10);
            Assert.InRange(finger.rectTransform.anchoredPosition.x, 1f, 199f);
            Frames(30);
            Assert.Equal(new Vector2(200f, -80f), finger.rectTransform.anchoredPosition);
        }
    }
}
