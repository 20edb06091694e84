using System.Collections;
using MIVEFEN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TimeTests : GameTest
    {
        [Fact]
        public void TimeSmootherFollowsTheFrameClockAndFreezesWhenStopped()
        {
            TimeSmoother.instance = null;
            var smoother = new GameObject("smoother").AddComponent<TimeSmoother>();
            Frames(400);
            Assert.InRange(smoother.SmoothDeltaTime(), Host.FrameStep * 0.95f, Host.FrameStep * 1.05f);
            smoother.ForceStop();
            Frames(1);
            Assert.Equal(0f, smoother.SmoothDeltaTime());
        }

        static IEnumerator Wait(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }

        [Fact]
        public void StaticCoroutineAnchorRunsTheCallbackAfterItsCoroutineOnly()
        {
            float calledAt = -1f;
            StaticCoroutineAnchor.instance = new GameObject("anchor").AddComponent<StaticCoroutineAnchor>();
            StaticCoroutineAnchor.StartCoroWithCallback(Wait(1f), () => calledAt = Time.time);
            Frames(10);
            Assert.Equal(-1f, calledAt);
            Frames(50);
            Assert.InRange(calledAt, 1f, 1.1f);
        }
    }
}
