/*
 * Supplies a smoothed frame time that the camera scripts use instead of Time.deltaTime. Each
 * LateUpdate writes the latest Time.deltaTime into a 128-slot ring buffer, averages the buffer and
 * then averages that with the previous result, so single slow frames barely move the value.
 * ForceStop makes the value 0 until ForceStart, which freezes motion that scales by it.
 */
using UnityEngine;

namespace MIVEFEN
{
    public class TimeSmoother : MonoBehaviour
    {
        private const int listLength = 128;

        private float[] timeList;

        private int index = 0;
        private float oldSmoothTime = 0.0f;
        private float smoothDeltaTime;

        public static TimeSmoother instance;

        private bool stop;

        void Start()
        {
            // Only the first instance becomes instance. Every instance fills its own buffer.
            if (instance == null)
            {
                instance = this;
            }

            // Pre-filling every slot with 0.016 gives a sensible average before 128 real frames
            // have been recorded.
            timeList = new float[listLength];
            index = 0;

            InitTimeList();
            CalculateSmoothDeltaTime();

            oldSmoothTime = smoothDeltaTime;
        }

        void LateUpdate()
        {
            if (this.stop)
            {
                // Zeroing here, not only in ForceStop, keeps the value at 0 every frame while
                // stopped; the buffer is not updated meanwhile.
                this.smoothDeltaTime = 0.0f;
                return;
            }

            AddTime();
            CalculateSmoothDeltaTime();
        }

        public void ForceStop()
        {
            this.stop = true;
        }

        public void ForceStart()
        {
            this.stop = false;
        }

        public float SmoothDeltaTime()
        {
            return smoothDeltaTime;
        }

        public float DeltaTime()
        {
            return Time.deltaTime;
        }

        private void InitTimeList()
        {
            for (int i = 0; i < listLength; ++i)
            {
                timeList[i] = 0.016f;
            }
        }

        private void AddTime()
        {
            // Wraps before writing so index stays within 0..127, overwriting the oldest sample.
            if (index == listLength)
            {
                index = 0;
            }

            timeList[index] = Time.deltaTime;
            index++;
        }
        
        private void CalculateSmoothDeltaTime()
        {
            float value = 0.0f;

            for (int i = 0; i < listLength; ++i)
            {
                value += timeList[i];
            }

            // Example: one 0.144 frame replacing a 0.016 slot raises the mean by 0.128 / 128 =
            // 0.001, and the halving below passes on only about 0.0005 of that.
            smoothDeltaTime = value / listLength;

            //halphs the difference between values, getting a smoother camera movement without speed-ups
            smoothDeltaTime = (smoothDeltaTime + oldSmoothTime) * 0.5f;

            oldSmoothTime = smoothDeltaTime;

        }
    }
}
