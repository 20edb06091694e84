/*
 * Checks TimeSmoother: after 400 frames its smoothed delta is within 5% of the host's fixed frame
 * step. A second instance runs beside the first with a delta above zero, and ForceStop makes the
 * first return zero from the next frame on.
 */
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
            // A second smoother keeps its own clock beside the first.
            var second = new GameObject("second").AddComponent<TimeSmoother>();
            Frames(10);
            Assert.True(second.SmoothDeltaTime() > 0f);
            smoother.ForceStop();
            Frames(1);
            Assert.Equal(0f, smoother.SmoothDeltaTime());
        }
    }
}
