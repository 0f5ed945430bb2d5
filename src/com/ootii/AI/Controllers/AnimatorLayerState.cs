using System;
using UnityEngine;

namespace com.ootii.AI.Controllers
{
    /// <summary>
    /// Defines all the state information for a given layer
    /// </summary>
    [Serializable]
    public struct AnimatorLayerState
    {
        /// <summary>
        /// Specifies the animation state of the layer
        /// </summary>
        public AnimatorStateInfo StateInfo;

        /// <summary>
        /// Specifies information about the transition taking place on the current layer
        /// </summary>
        public AnimatorTransitionInfo TransitionInfo;

        /// <summary>
        /// Specifies the current motion phase of the animation on this layer
        /// </summary>
        public int MotionPhase;

        /// <summary>
        /// Determines if the motion phase should automatically be cleared on the next update
        /// </summary>
        public bool AutoClearMotionPhase;
    }
}
