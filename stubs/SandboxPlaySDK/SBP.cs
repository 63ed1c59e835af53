// Stand-in for the SandboxPlay SDK (SandboxPlaySDK), a sign-in and leaderboard service: never
// authorized; an authorization answers with an error.
using System;

namespace SandboxPlaySDK
{
    public class SBP
    {
        public class Error { public string title; }
        public static SBP Instance { get; } = new SBP();

        public void Init(bool autoLogin, bool debug) { }
        public bool IsAuthorized() => false;
        public void Authorize(Action<Error> callback) => callback?.Invoke(new Error { title = "not authorized" });
        public void Relogin(Action<Error> callback) => callback?.Invoke(new Error { title = "not authorized" });
        public void SubmitScore(int score, Action<object, Error> callback) => callback?.Invoke(null, new Error { title = "not authorized" });
        public void OpenLeaderboard() { }
    }
}
