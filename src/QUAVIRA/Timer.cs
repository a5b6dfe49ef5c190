/*
 * Elapsed-time counter that signals each time it passes a target length and carries any overshoot
 * into the next cycle. Tick counts up and InverseTick counts down, and each wraps by one target
 * length when it crosses its bound.
 */
using System;
using UnityEngine;

namespace QUAVIRA {
    [Serializable]
    public class Timer {

        public Timer(float targetTime) {

            _targetTime = targetTime;
        }

        private float _targetTime;
        /// <summary>
        /// Setting a new target also resets the elapsed time to zero.
        /// </summary>
        public float TargetTime { get => _targetTime; set { _targetTime = value; Reset(); } }
        private float _currentTime;
        public float CurrentTime => _currentTime;
        public float Percent => _currentTime / TargetTime;

        public void ToTargetTime() {
            _currentTime = TargetTime;
        }

        public bool Tick(float deltaTime) {

            _currentTime += deltaTime;
            if(_currentTime >= TargetTime) {

                // Example: target 1, current 0.9, Tick(0.3) leaves 0.2 and returns true.
                _currentTime -= TargetTime;
                return true;
            }

            return false;
        }

        public bool InverseTick(float deltaTime) {

            _currentTime -= deltaTime;
            if (_currentTime <= 0f) {

                _currentTime += TargetTime;
                return true;
            }

            return false;
        }

        public void Reset() {
            _currentTime = 0;
        }
    }
}
