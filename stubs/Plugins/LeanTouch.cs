// Stand-in for the Lean Touch plug-in: a LeanTouch component in the scene watches the pointer
// through Input and raises OnFingerSwipe for a short press that moved far enough.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 StartScreenPosition, ScreenPosition;
        public float Age;
        public Vector2 SwipeScreenDelta { get { return ScreenPosition - StartScreenPosition; } }
    }

    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerSwipe;
        public float TapThreshold = 0.2f;
        public float SwipeThreshold = 50;
        LeanFinger finger;

        void Update()
        {
            if (Input.GetMouseButtonDown(0)) finger = new LeanFinger { StartScreenPosition = Input.mousePosition };
            else if (finger != null) finger.Age += Time.deltaTime;
            if (finger == null) return;
            finger.ScreenPosition = Input.mousePosition;
            if (!Input.GetMouseButtonUp(0)) return;
            var done = finger;
            finger = null;
            if (done.Age <= TapThreshold && done.SwipeScreenDelta.magnitude >= SwipeThreshold) OnFingerSwipe?.Invoke(done);
        }
    }
}
