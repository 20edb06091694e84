/*
 * Start creates workersCount marks from the prefab as children and queues every index as free.
 * Update gives each new touch the next free mark. A mark returns its index through
 * RegisterFreeWroker, which it can call because Init gives it both its index and this component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.Utils.Obtavex.Debugging
{
    // Debug view: a fading mark where each touch begins.
    public class ShowTaps : MonoBehaviour
    {
        public ShowTapsTapWorker workerPrefab;
        public int workersCount = 5;

        List<ShowTapsTapWorker> workers = new List<ShowTapsTapWorker>();
        /// <summary>
        /// Indices of idle marks, handed out oldest first.
        /// </summary>
        Queue<int> freeWorkers = new Queue<int>();
        int nextReused;

        void Start()
        {
            for (int i = 0; i < workersCount; i++)
            {
                ShowTapsTapWorker worker = Instantiate(workerPrefab);
                worker.transform.parent = transform;
                worker.Init(i, this);
                workers.Add(worker);
                freeWorkers.Enqueue(i);
            }
        }

        // With every mark busy, the marks are reused in turn.
        void Update()
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    int index;
                    if (freeWorkers.Count > 0)
                    {
                        index = freeWorkers.Dequeue();
                    }
                    else
                    {
                        index = nextReused;
                        // Cycles through all the marks. With 5 marks and nextReused at 4, mark 4
                        // is taken and the next tap while all are busy gets mark 0. This step
                        // needs at least one mark.
                        nextReused = (nextReused + 1) % workers.Count;
                    }
                    workers[index].TurnOn(touch.position);
                }
            }
        }

        public void RegisterFreeWroker(int index)
        {
            freeWorkers.Enqueue(index);
        }
    }
}
