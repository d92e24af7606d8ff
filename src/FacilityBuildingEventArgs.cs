/*
 * Event data that carries one facility object, set in the constructor and read-only after that.
 */
using System;

namespace Sollano.WBM.Controls
{
    public class FacilityBuildingEventArgs : EventArgs
    {
        WBMFacility facility;

        public FacilityBuildingEventArgs(WBMFacility facility)
        {
            this.facility = facility;
        }

        public WBMFacility Facility { get { return facility; } }
    }
}
