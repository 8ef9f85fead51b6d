/*
 * Holds fixed layout and timing values for card animations. The constructor builds its vector
 * offsets, start position and rotation from private constants, and the durations and scales are
 * readonly fields.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Type;
using UnityEngine;

namespace Minonix.Client.Battle.Card
{
    public class CardViewSettings
    {
        private const float SlideDownPosOffsetY = -1;
        private const float ShowPosOffsetY = -3;
        private const float AppearPosOffsetX = 10;
        private const float AppearPosOffsetY = 6;
        private const float AppearPosOffsetZ = 0;
        /// <summary>
        /// The appear rotation is a -45 degree turn around Z.
        /// </summary>
        private const float AppearRotationOffsetZ = -45;
        private const float AppearStartPosY = 4f;


        /// <summary>
        /// The appear offset is mirrored by side: Left gets (-10, 6, 0) and Right gets (10, 6, 0).
        /// </summary>
        public readonly Dictionary<BattleFieldSide, Vector3> AppearPosOffset; 

        public readonly Vector3 AppearStartPos;
        public readonly Vector3 AppearRotationOffset;
        public readonly Vector3 ShowPosOffset;
        public readonly Vector3 SlideDownPosOffset;

        /// <summary>
        /// The show and slide-down times each come as a Min and Max pair, in seconds of tween time.
        /// </summary>
        public readonly float ShowTimeMin  = 0.25f;
        public readonly float ShowTimeMax = 0.5f;
        public readonly float SlideDownTimeMin = 0.3f;
        public readonly float SlideDownTimeMax = 0.7f;
        public readonly float AppearStartTime = 0.7f;
        public readonly float AppearEndTime = 0.4f;
        public readonly float AppearStartScale = 0.75f;
        public readonly float ScaleSelected = 0.75f;

        public CardViewSettings()
        {
            AppearPosOffset = new Dictionary<BattleFieldSide, Vector3>
            {
                {BattleFieldSide.Left, new Vector3(-AppearPosOffsetX, AppearPosOffsetY, AppearPosOffsetZ) },
                {BattleFieldSide.Right, new Vector3(AppearPosOffsetX, AppearPosOffsetY, AppearPosOffsetZ) }
            };
            // This gives AppearStartPos (0, 4, 0), ShowPosOffset (0, -3, 0) and SlideDownPosOffset
            // (0, -1, 0).
            AppearStartPos = new Vector3(0, AppearStartPosY, 0);
            AppearRotationOffset = new Vector3(0, 0, AppearRotationOffsetZ);
            ShowPosOffset = new Vector3(0, ShowPosOffsetY, 0);
            SlideDownPosOffset = new Vector3(0, SlideDownPosOffsetY, 0);
        }
    }
}
