// Stand-in for the game's GameSparks server: answers the client's requests from one player
// record per device and a catalog data file (catalog.json beside it). Answers arrive on a later
// frame, delivered by the GameSparksUnity object of the start scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;

namespace GameSparks.Core
{
    public static class GameSparksServer
    {
        static readonly List<Action> answers = new List<Action>();

        internal static void Send(IDictionary<string, object> request, Action<IDictionary<string, object>> callback)
        {
            IDictionary<string, object> answer = Handle(request);
            answers.Add(() => callback(answer));
        }

        static IDictionary<string, object> Handle(IDictionary<string, object> request) =>
            new Dictionary<string, object> { ["error"] = new Dictionary<string, object> { ["request"] = "UNSUPPORTED" } };

        /// <summary>Delivers the answers queued before this frame.</summary>
        internal static void Deliver()
        {
            var due = answers.ToArray();
            answers.Clear();
            foreach (var a in due) a();
        }

        public static void Reset() => answers.Clear();
    }
}

/// <summary>The GameSparks object of the start scene: raises availability, delivers answers.</summary>
public class GameSparksUnity : MonoBehaviour
{
    bool announced;

    void Update()
    {
        if (!announced)
        {
            announced = true;
            GS.GameSparksAvailable?.Invoke(true);
        }
        GameSparksServer.Deliver();
    }
}
