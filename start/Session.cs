using System;
using UnityEngine;

namespace Start
{
    /// <summary>The engine's part: builds the scenes and runs the frames that the typed commands ask for.</summary>
    public class Session
    {
        public bool Ended => Engine.QuitRequested;

        public void Begin()
        {
            Engine.Reset();
        }

        public string Run(string line) => "";
    }
}
