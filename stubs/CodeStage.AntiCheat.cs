// Stand-in for the anti-cheat package (CodeStage.AntiCheat): the crypto keys are kept, nothing is
// encrypted, and no memory is watched; the host raises a detection with ObscuredCheatingDetector.RaiseDetection.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        public static int cryptoKey { get; private set; }
        public static void SetNewCryptoKey(int newKey) => cryptoKey = newKey;
    }

    public struct ObscuredFloat
    {
        public static int cryptoKey { get; private set; }
        public static void SetNewCryptoKey(int newKey) => cryptoKey = newKey;
    }

    public sealed class ObscuredString
    {
        public static string cryptoKey { get; private set; }
        public static void SetNewCryptoKey(string newKey) => cryptoKey = newKey;
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    public class ObscuredCheatingDetector
    {
        private Action m_callback;

        public static ObscuredCheatingDetector Instance { get; private set; }

        public bool autoDispose;
        public bool keepAlive;

        public static void StartDetection(Action callback)
        {
            Instance = new ObscuredCheatingDetector { m_callback = callback };
        }

        /// <summary>
        /// Host hook: a detection, as if an obscured value had been tampered with.
        /// </summary>
        public static void RaiseDetection()
        {
            Instance?.m_callback();
        }
    }
}
