/*
 * Carries the data for a facility upgrade: type, cost, level and days needed are set once in the
 * constructor through private setters and are exposed only through getters.
 */
using System;

namespace Sollano.WBM.Controls
{
    public class UpgradeFacilityEventArgs : EventArgs
    {
        private int facilityType;
        private double cost;
        private int level;
        private int daysToUpgrade;

        /// <summary>
        /// The lvl argument becomes Level. No argument is checked, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        public UpgradeFacilityEventArgs(int facilityType, double cost, int lvl, int daysToUpgrade)
        {
            this.FacilityTypeSetter(facilityType);
            this.CostSetter(cost);
            this.LevelSetter(lvl);
            this.DaysToUpgradeSetter(daysToUpgrade);
        }

        public int FacilityType
        {
            get { return this.facilityType; }
        }

        private void FacilityTypeSetter(int facilityType)
        {
            this.facilityType = facilityType;
        }

        public double Cost
        {
            get { return this.cost; }
        }

        private void CostSetter(double cost)
        {
            this.cost = cost;
        }

        public int Level
        {
            get { return this.level; }
        }

        private void LevelSetter(int lvl)
        {
            this.level = lvl;
        }

        public int DaysToUpgrade
        {
            get { return this.daysToUpgrade; }
        }

        private void DaysToUpgradeSetter(int daysToUpgrade)
        {
            this.daysToUpgrade = daysToUpgrade;
        }
        
    }
}
