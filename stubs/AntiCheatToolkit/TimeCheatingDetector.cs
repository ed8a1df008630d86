// Stands in for Anti-Cheat Toolkit's TimeCheatingDetector: a check needs an online time server, which cannot be reached here, so every check reports an error.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace CodeStage.AntiCheat.Detectors
{
    public class TimeCheatingDetector : MonoBehaviour
    {
        public enum CheckResult { Unknown, CheckPassed, WrongTimeDetected, Error }
        public enum ErrorKind { NoError, OnlineTimeError }

        public string requestUrl = "https://google.com";
        /// <summary>Raised when the local clock disagrees with the server's (the scene wires it to GameManager.timer_cheat).</summary>
        public UnityEvent detectionEvent = new UnityEvent();
        /// <summary>Raised when a check cannot be done (the scene wires it to GameManager.timer_warning).</summary>
        public UnityEvent errorEvent = new UnityEvent();

        /// <summary>Raised after each check with its result and error.</summary>
        public event Action<CheckResult, ErrorKind> CheatChecked;

        public CheckResult LastResult { get; private set; }
        public ErrorKind LastError { get; private set; }

        /// <summary>Asks the time server now. No server is reachable, so the check ends in OnlineTimeError.</summary>
        public void ForceCheck()
        {
            LastResult = CheckResult.Error;
            LastError = ErrorKind.OnlineTimeError;
            Debug.Log("TimeCheatingDetector: could not reach the online time server " + requestUrl);
            errorEvent.Invoke();
            CheatChecked?.Invoke(LastResult, LastError);
        }
    }
}
