/*
 * Static bridge to one Android Java class. Every public call returns at once when IsInAndroid is
 * false. Otherwise it creates the class handle on first use, then calls a named static method on
 * it. RechageManager uses pay with the price in hundredths.
 */
using UnityEngine;

namespace SDK
{
    public static class JavaHelper
    {
        /// <summary>
        /// Defaults to true; when false, every call here is a no-op.
        /// </summary>
        public static bool IsInAndroid = true;

        static AndroidJavaClass _payProxy;
        /// <summary>
        /// Set by init; each public call checks it so the handle is created only once unless init
        /// is called directly again.
        /// </summary>
        static bool _init = false;

        public static void init()
        {
            _payProxy = new AndroidJavaClass("yz.integrate.pay.PayProxy");
			_init = true;
        }
        public static void exitGame()
        {
            if (!IsInAndroid)
            {
                return;
            }
            if (!_init)
            {
                init();
            }
            _payProxy.CallStatic("Exit");
        }
        public static void pay(int id, int price)
        {
            if (!IsInAndroid)
            {
                return;
            }
            if (!_init)
            {
                init();
            }
            // The id travels as a string and the price as an int.
            _payProxy.CallStatic("Pay", id.ToString(), price);
        }

        public static void reOrder()
        {
            if (!IsInAndroid)
            {
                return;
            }
            if (!_init)
            {
                init();
            }
            _payProxy.CallStatic("reOrder");
        }

        public static void showVideo(int id)
        {
            if (!IsInAndroid)
            {
                return;
            }
            if (!_init)
            {
                init();
            }
            // The video id is passed through unchanged.
            _payProxy.CallStatic("showVideoAD",id);
        }
        public static void showInterstitial()
        {
            if (!IsInAndroid)
            {
                return;
            }
            if (!_init)
            {
                init();
            }
            _payProxy.CallStatic("showInterstitialAD");
        }
    }

}
