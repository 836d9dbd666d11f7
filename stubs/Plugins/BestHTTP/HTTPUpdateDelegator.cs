// Stand-in for BestHTTP.HTTPUpdateDelegator (HTTP client plug-in): a hidden scene object that finishes
// requests on the frame loop.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BestHTTP
{
    internal class HTTPUpdateDelegator : MonoBehaviour
    {
        /// <summary>
        /// Finished requests, queued from other threads, handed over in the next Update.
        /// </summary>
        internal static readonly ConcurrentQueue<Action> Finished = new ConcurrentQueue<Action>();

        static HTTPUpdateDelegator instance;

        /// <summary>
        /// Creates the delegator object when there is none (yet, or any more).
        /// </summary>
        internal static void Ensure()
        {
            if (instance == null)
            {
                instance = new GameObject("HTTP Update Delegator").AddComponent<HTTPUpdateDelegator>();
            }
        }

        void Update()
        {
            Action finish;
            while (Finished.TryDequeue(out finish))
            {
                finish();
            }
        }
    }
}
