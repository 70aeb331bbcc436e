// Replaces UniRx for this game: the error of an ObservableWWW request that failed.
using System;
using UnityEngine;

namespace UniRx
{
    public class WWWErrorException : Exception
    {
        public WWWErrorException(WWW www) : base(www.error)
        {
            WWW = www;
            RawErrorMessage = www.error;
        }

        public WWW WWW { get; private set; }
        public string RawErrorMessage { get; private set; }
    }
}
