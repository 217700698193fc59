/*
 * Holds per-account state for CS:GO-driven effects: a Steam ID, player data, two C4 bomb flags set
 * by callers, and two C4 timing tables. Two stateless helpers read grenade values: one picks the
 * strongest of three readings, the other scales a reading to a fraction of 255.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CAMV2.Hardware.Detect
{
    public class CsGoStructure
    {
        private string accountSTEAMID;

        /// <summary>
        /// Both public tables have twelve entries, each ending in 0.
        /// </summary>
        public List<int> C4BombDelayTimeList = new List<int>()
        {
            3000, 4000, 4000, 4000, 4000, 4000, 4000, 2000, 5000, 3500, 1500, 0
        };

        public List<int> C4BombLedFrequencyTimeList = new List<int>()
        {
            90, 80, 70, 60, 50, 45, 30, 25, 20, 10, 3, 0
        };

        private Player playerData;
        private bool isC4BombSetup;
        private bool isHuePlusStartRunC4;

        public string AccountSteamID
        {
            get { return this.accountSTEAMID; }
            set { this.accountSTEAMID = value; }
        }

        public Player PlayerData
        {
            get { return this.playerData; }
            set { this.playerData = value; }
        }

        public bool IsC4BombSetup
        {
            get { return this.isC4BombSetup; }
            set { this.isC4BombSetup = value; }
        }

        public bool IsHuePlusStartRunC4
        {
            get { return this.isHuePlusStartRunC4; }
            set { this.isHuePlusStartRunC4 = value; }
        }

        public List<int> WhichGrenadeEffect(int FlashValue, int BuringValue, int SmokeValue)
        {
            var result = new List<int>();
            try
            {
                List<int> valueList;

                valueList = new List<int>()
                {
                    FlashValue,
                    BuringValue,
                    SmokeValue
                };

                // Result is [index, value]: index 0 is flash, 1 burning, 2 smoke. IndexOf returns
                // the first match, so ties favour the earlier effect; for example, (10, 200, 200)
                // gives [1, 200].
                result.Add(valueList.IndexOf(valueList.Max()));
                result.Add(valueList.Max());
            }
            catch (Exception)
            {
            }
            return result;
        }

        public double GetGrenadeEffectPercentage(int grenadeEffectValue)
        {
            double result = 0;
            try
            {
                // The cast avoids integer division, so 128 gives about 0.502. Nothing clamps the
                // input, so values above 255 exceed 1.
                result = (double)grenadeEffectValue / 255;
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

}
