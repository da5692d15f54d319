/*
 * Turns Unity touches into TouchInfo objects enriched with per-finger state: the start position
 * and the time spent in the current phase. That state lives in a static dictionary keyed by finger
 * id and is advanced at most once per frame, so ForeachTouch and Touches can run several times in
 * one frame without double-counting time. TouchInfo derives distance, angle and swipe direction
 * from the start point and the current position.
 */
using UnityEngine;
using System.Collections.Generic;

public static class InputUtils
{
    private static int _lastFrameCount;
    /// <summary>
    /// Per-finger tracking state; entries are added when a finger id is first seen and are never
    /// removed.
    /// </summary>
    private static readonly Dictionary<int, TouchAdditional> _touchAdditionals = new Dictionary<int, TouchAdditional>();

    public delegate void OnTouch(TouchInfo touch);

    public enum TouchDirection : int
    {
        Left,
        Right,
        Top,
        Bottom,
    }

    public class TouchInfo
    {
        public Vector2 Position;
        public TouchPhase Phase;
        public int FingerId;
        public Vector2 DeltaPosition;
        public Vector2 StartPosition;
        public float PhaseTime;

        public TouchInfo(Vector2 position, TouchPhase phase, int fingerId, Vector2 deltaPosition, Vector2 startPosition, float phaseTime)
        {
            Position = position;
            Phase = phase;
            FingerId = fingerId;
            DeltaPosition = deltaPosition;
            StartPosition = startPosition;
            PhaseTime = phaseTime;
        }

        public TouchInfo(Touch touch, TouchAdditional additional)
            :this(touch.position, touch.phase, touch.fingerId, touch.deltaPosition, additional.StartPosition, additional.PhaseTime)
        {
        }

        /// <summary>
        /// Straight-line distance from where the touch began to where it is now.
        /// </summary>
        public float Distance
        {
            get { return Vector2.Distance(StartPosition, Position); }
        }

        /// <summary>
        /// Angle in degrees from the start point to the current point, in (-180, 180]. Zero
        /// horizontal movement gives 90 or -90, and no movement at all gives -90.
        /// </summary>
        public float Angle
        {
            get
            {
                float deltaX = Position.x - StartPosition.x;
                float deltaY = Position.y - StartPosition.y;

                if (deltaX == 0)
                {
                    return (deltaY > 0) ? 90 : -90;
                }

                return Mathf.Atan2(deltaY, deltaX) * 180 / Mathf.PI;
            }
        }

        public Vector2 TotalDeltaPosition
        {
            get { return Position - StartPosition; }
        }

        /// <summary>
        /// Divides the angle into four 90-degree sectors. Exact boundary angles such as 45 or 135
        /// fall through to Left, and a touch that has not moved reads as Bottom.
        /// </summary>
        public TouchDirection Direction
        {
            get
            {
                var angle = Angle;

                if (-45 < angle && angle < 45)
                {
                    return TouchDirection.Right;
                }

                if (45 < angle && angle < 135)
                {
                    return TouchDirection.Top;
                }

                if (-135 < angle && angle < -45)
                {
                    return TouchDirection.Bottom;
                }

                return TouchDirection.Left;
            }
        }
    }

    public class TouchAdditional
    {
        public Vector2 StartPosition;
        public float PhaseTime;
        public TouchPhase LastPhase;
    }

    /// <summary>
    /// A new Began records the start point and restarts the timer. The same phase as last time adds
    /// this frame's deltaTime, and any other phase change restarts the timer. With 0.02 s frames,
    /// Began, Moved, Moved, Moved gives a PhaseTime of 0.04.
    /// </summary>
    private static void ProcessTouchAdditionals(int fingerId, TouchPhase phase, Vector2 position)
    {
        if (!_touchAdditionals.ContainsKey(fingerId))
        {
            _touchAdditionals.Add(fingerId, new TouchAdditional());
        }

        if (phase == TouchPhase.Began)
        {
            _touchAdditionals[fingerId].StartPosition = position;
            _touchAdditionals[fingerId].LastPhase = phase;
            _touchAdditionals[fingerId].PhaseTime = 0;
        }
        else if (phase == _touchAdditionals[fingerId].LastPhase)
        {
            _touchAdditionals[fingerId].PhaseTime += Time.deltaTime;
        }
        else
        {
            _touchAdditionals[fingerId].LastPhase = phase;
            _touchAdditionals[fingerId].PhaseTime = 0;
        }
    }

    private static void ProcessTouches(OnTouch onTouch)
    {
    	foreach (Touch touch in Input.touches) {
            // Tracking state advances only on the first processing in a frame; later calls in the
            // same frame reuse it.
            if (_lastFrameCount != Time.frameCount)
            {
                ProcessTouchAdditionals(touch.fingerId, touch.phase, touch.position);
            }
			// Looks up the finger's entry, so that finger must already have been processed in an
			// earlier pass.
			onTouch(new TouchInfo(touch, _touchAdditionals[touch.fingerId]));
		}

        // Marks this frame as processed only after every touch has been handled.
        _lastFrameCount = Time.frameCount;
    }

    public static void ForeachTouch(OnTouch onTouch)
    {
        ProcessTouches(onTouch);
    }

    /// <summary>
    /// Collects this frame's touches into an array by passing List.Add as the callback.
    /// </summary>
    public static TouchInfo[] Touches()
    {
        List<TouchInfo> list = new List<TouchInfo>();
        ForeachTouch(list.Add);
        return list.ToArray();
    }
}
