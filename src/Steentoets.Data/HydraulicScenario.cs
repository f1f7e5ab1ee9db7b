using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Steentoets.Infrastructure;

namespace Steentoets.Data
{
    /// <summary>
    /// Stores a hydraulic scenario consisting of a range of water levels, wave heights and periods
    /// Example: Hydraulic scenario overall maximum for an entire dike or for the entire Netherlands
    /// Example: Location specific hydraulic scenario for a specific dike section (or other kind of subsegment)
    /// Example: Location specific hydraulic scenario for a current (back end) tool calculation
    /// </summary>
    [Serializable]
    [XmlRoot("HydraulicScenario", Namespace="", IsNullable=false)]
    public abstract class HydraulicScenario : ILogAppender
    {
        /// <summary>
        /// Maximum value of significant wave height (uitgangspuntennota 5.01: 6.0m; Wettelijk Toetsinstrumentarium versie september 2011: 10.0m).
        /// </summary>
        public const double CMaxWaveHeight = 10;

        /// <summary>
        /// Minimum value of significant wave height.
        /// </summary>
        const double CMinWaveHeight = 0.1;

        /// <summary>
        /// Every lookup sorts this list in place by water level, so after the first query its index
        /// order is no longer insertion order.
        /// </summary>
        List<HydraulicSet> hydraulicSets;

        /// <summary>
        /// The logging hooks are excluded from binary serialization and are unset after
        /// deserialization.
        /// </summary>
        [NonSerialized]
        private Action<LogMessage> logAppender;
        [NonSerialized]
        private object logSubject;

        internal abstract double GetWaveAngle(double beta_dijk, double waterLevel);

        protected HydraulicScenario()
        {
            Initialisation();
        }

        public void Initialisation()
        {
            this.hydraulicSets = new List<HydraulicSet>();
        }

        public List<HydraulicSet> HydraulicSets
        {
            get { return hydraulicSets; }
            // Assigning a list does not set ParentScenario on its items and may assign null.
            // NumberHydraulicSets tolerates null; the lookups do not.
            set { hydraulicSets = value; }
        }

        public object LogSubject
        {
            get { return logSubject == null ? this : logSubject; }
            set { logSubject = value; }
        }

        public Action<LogMessage> LogAppender
        {
            get { return logAppender; }
            set { logAppender = value; }
        }

        /// <summary>
        /// Gets the number of hydraulic sets.
        /// </summary>
        /// <returns>Number of hydraulic sets in this hydraulic scenario.</returns>
        public int NumberHydraulicSets()
        {
            if (hydraulicSets != null)
            {
                return hydraulicSets.Count;
            }
            return 0;
        }

        /// <summary>
        /// Adds a new waterLevel and headwave to the water level dependent scenario, used to store hydraulic input data.
        /// </summary>
        public void AddHydraulicSet(HydraulicSet hydraulicSet)
        {
            DoAddWaterLevelData(hydraulicSet);
        }

        /// <summary>
        /// Adds a new waterLevel and headwave to the water level dependent scenario, used to store hydraulic input data.
        /// </summary>
        public void AddWaterLevels(IEnumerable<HydraulicSet> waterLevels)
        {
            foreach (var waterLevel in waterLevels)
            {
                DoAddWaterLevelData(waterLevel);
            }
        }

        /// <summary>
        /// Removes an instance of water lever data from this scenario.
        /// </summary>
        /// <param name="waterlevel">The water level data instance to be removed</param>
        public void RemoveWaterLevelData(HydraulicSet waterlevel)
        {
            // Only the owning scenario may remove a set. A detached set, whose parent is null,
            // also throws.
            if (waterlevel.ParentScenario != this)
            {
                throw new ApplicationException(ResourceManager.GetResourceString("RemoveWaterLevelDataErrorId"));
            }
            hydraulicSets.Remove(waterlevel);
            waterlevel.ParentScenario = null;
        }

        /// <summary>
        /// Removes a collection of water lever data instances from this scenario.
        /// </summary>
        /// <param name="waterlevels">The water level data instances to be removed</param>
        public void RemoveWaterLevelDatas(IEnumerable<HydraulicSet> waterlevels)
        {
            // Stops at the first set not owned here, and earlier removals stay done. Passing this
            // scenario's own HydraulicSets list throws, because the list changes during
            // enumeration.
            foreach (var waterLevel in waterlevels)
            {
                RemoveWaterLevelData(waterLevel);
            }
        }

        /// <summary>
        /// Gets the design(!) wave height in this hydraulic scenario.
        /// </summary>
        /// <param name="waterLevel">The water level for which to retrieve the corresponding wave height via interpolation</param>
        public double GetWaveHeight(double waterLevel)
        {
            //Chosen is for a linear extrapolation/interpolation. Depending on which is best fit for physics.
            HydraulicSet interpolatedHydraulicSet = GetHydraulicSetForWaterLevel(waterLevel);

            var waveHeight = interpolatedHydraulicSet.SignificantWaveHeight;
            if (waveHeight > CMaxWaveHeight)
            {
                waveHeight = CMaxWaveHeight;
                LogAppender.LogInfo(LogSubject, ResourceManager.GetResourceString("WaveHeightCorrectedForMaxId"));
            }

            // Raises the height to the larger of the set's own minimum and 0.1 m. Example: height
            // 0.05 with minimum 0.08 gives 0.1.
            var height = Math.Max(waveHeight, interpolatedHydraulicSet.MinimumSignificantWaveHeight);
            height = Math.Max(height, CMinWaveHeight);

            // Compares with the already capped height, so this logs only a raise, not the cap at
            // 10 m.
            if (Math.Abs(waveHeight - height) > 1.0e-10)
            {
                LogAppender.LogInfo(LogSubject, ResourceManager.GetResourceString("WaveHeightCorrectedForMinId"));
            }

            return height;
        }

        /// <summary>
        /// Gets the design(!) wave period in this hydraulic scenario.
        /// </summary>
        /// <param name="waterLevel">The water level for which to retrieve the corresponding period via interpolation</param>
        public double GetPeriod(double waterLevel)
        {
            HydraulicSet interpolatedHydraulicSet = GetHydraulicSetForWaterLevel(waterLevel);

            var waveHeight = interpolatedHydraulicSet.SignificantWaveHeight;
            var minWaveHeight = Math.Max(interpolatedHydraulicSet.MinimumSignificantWaveHeight, CMinWaveHeight);

            // Below the minimum, the period is scaled from the lowest-water-level set as T0 *
            // sqrt(Hmin / H0) instead of being interpolated. Example: T0 4 s, H0 1.0 m and Hmin
            // 0.25 m give 2 s.
            if (waveHeight < minWaveHeight)
            {
                double period = InvalidValues.CInvalid;
                // Index 0 is the lowest water level only because the lookup above has just sorted
                // the list.
                HydraulicSet lowestWaterLevelHydraulicSet = GetHydraulicSet(0);
                var waveHeightLowestWaterLevel = lowestWaterLevelHydraulicSet.SignificantWaveHeight;
                double periodLowestWaterLevel = lowestWaterLevelHydraulicSet.PeakPeriod;

                // A non-positive H0 cannot scale the period, so InvalidValues.CInvalid is
                // returned.
                if (waveHeightLowestWaterLevel > 0.0)
                {
                    period = periodLowestWaterLevel * (Math.Pow(minWaveHeight / waveHeightLowestWaterLevel, 0.5));
                }
                return period;
            }

            return GetHydraulicSetForWaterLevel(waterLevel).PeakPeriod;
        }

        internal HydraulicSet GetHydraulicSet(int index)
        {
            // An out-of-range index gives null instead of throwing.
            if (index < 0 || index >= hydraulicSets.Count)
            {
                return null;
            }
            return hydraulicSets[index];
        }

        /// <summary>
        /// Gets the interpolation variables for a given water level from the sets.
        /// </summary>
        /// <param name="waterLevel">The given water level</param> 
        internal HydraulicSet GetHydraulicSetForWaterLevel(double waterLevel)
        {
            hydraulicSets.Sort(Compare);

            HydraulicSet previousEntry = null;
            // A single set is returned as-is for every water level, since extrapolation needs two
            // points. An empty list throws at the index below.
            if (hydraulicSets.Count == 1)
            {
                return hydraulicSets[0];
            }

            // Below the lowest level, extrapolates along the two lowest sets but keeps the lowest
            // set's minimum height and direction influence. GetNewSet would otherwise take them
            // from the upper set.
            if (waterLevel < hydraulicSets[0].WaterLevel)
            {
                previousEntry = hydraulicSets[0];
                var entry = hydraulicSets[1];
                var returnValue = GetNewSet(waterLevel, entry, previousEntry);
                returnValue.MinimumSignificantWaveHeight = previousEntry.MinimumSignificantWaveHeight;
                returnValue.InfluenceWaveDirection = previousEntry.InfluenceWaveDirection;
                return returnValue;
            }

            // Above the highest level, extrapolates along the two highest sets. Minimum height and
            // influence come from the highest set.
            if (waterLevel > hydraulicSets[hydraulicSets.Count - 1].WaterLevel)
            {
                previousEntry = hydraulicSets[hydraulicSets.Count - 2];
                var entry = hydraulicSets[hydraulicSets.Count - 1];
                return GetNewSet(waterLevel, entry, previousEntry);
            }

            foreach (var entry in hydraulicSets)
            {
                // An exact match returns the stored instance itself, so changes to it alter this
                // scenario.
                if (Math.Abs(entry.WaterLevel - waterLevel) < 1.0e-10)
                {
                    return entry;
                }

                if (entry.WaterLevel > waterLevel && previousEntry != null)
                {
                    return GetNewSet(waterLevel, entry, previousEntry);
                }

                previousEntry = entry;
            }

            // Reached only when no comparison holds, for example with a NaN water level.
            throw new ApplicationException(ResourceManager.GetResourceString("GetHydraulicSetForWaterLevelErrorId"));
        }

        public bool IsValidSet()
        {
            // Only the three lowest water levels are validated. With fewer sets, all of them are
            // checked.
            foreach (HydraulicSet hydraulicSet in HydraulicSets.OrderBy(hs => hs.WaterLevel).Take(3))
            {
                if(!hydraulicSet.IsValidSet())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// oldSet is the lower-level point. Wave direction is interpolated as an angle in degrees.
        /// Minimum height and influence are copied from set, not interpolated.
        /// </summary>
        private HydraulicSet GetNewSet(double waterLevel, HydraulicSet set, HydraulicSet oldSet)
        {
            return new HydraulicSet
            {
                WaterLevel = waterLevel,

                SignificantWaveHeight = Mathematics.ExtraOrInterpolate(oldSet.WaterLevel,
                    set.WaterLevel, oldSet.SignificantWaveHeight,
                    set.SignificantWaveHeight, waterLevel),

                PeakPeriod = Mathematics.ExtraOrInterpolate(oldSet.WaterLevel,
                    set.WaterLevel, oldSet.PeakPeriod,
                    set.PeakPeriod, waterLevel),

                MinimumSignificantWaveHeight = set.MinimumSignificantWaveHeight,

                WaveDirection = Mathematics.ExtraOrInterpolateAnglesDeg(oldSet.WaterLevel,
                set.WaterLevel, oldSet.WaveDirection,
                set.WaveDirection, waterLevel),

                InfluenceWaveDirection = set.InfluenceWaveDirection
            };
        }

        /// <summary>
        /// Detaching from any current owner first keeps each set in a single scenario's list.
        /// Re-adding a set already here moves it to the end rather than duplicating it.
        /// </summary>
        private void DoAddWaterLevelData(HydraulicSet waterlevel)
        {
            if (waterlevel.ParentScenario != null)
            {
                waterlevel.ParentScenario.RemoveWaterLevelData(waterlevel);
            }
            hydraulicSets.Add(waterlevel);
            waterlevel.ParentScenario = this;
        }

        /// <summary>
        /// Compare function for sorting hydraulic sets by waterlevel
        /// </summary>
        /// <param name="first">First entry</param>
        /// <param name="second">Second entry</param>
        ///  <returns>1 if first entry has largest water level, -1 if second entry has largest water level
        ///   and 0 if water levels are equal</returns>
        private int Compare(HydraulicSet first, HydraulicSet second)
        {
            return first.WaterLevel.CompareTo(second.WaterLevel);
        }
    }
}
