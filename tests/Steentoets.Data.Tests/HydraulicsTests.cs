/*
 * Tests how a HydraulicCondition reads wave loads from a named scenario of HydraulicSets keyed by
 * water level. Values between sets are interpolated and values outside them are extended. A height
 * outside the limits is then capped at 10 m or raised to a set's minimum, each time with a log
 * message. When a wave angle is asked for, a single set's direction is folded. Most tests start
 * from Model.Condition, whose "columns" scenario has sets at water levels 0 and 2; they also check
 * that a set belongs to one scenario at a time and when a scenario counts as empty.
 */
using System.Collections.Generic;
using System.Linq;
using Steentoets.Data;
using Steentoets.Infrastructure;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class HydraulicsTests
    {
        [Fact]
        public void LoadsAreInterpolatedBetweenSets()
        {
            var condition = Model.Condition(1);
            var scenario = condition.GetHydraulicScenario("columns");

            // Halfway between the sets at water levels 0 and 2: Hs 1 and 2 give 1.5, and Tp 4 and
            // 6 give 5.
            Assert.Equal(1.5, scenario.GetWaveHeight(1), 10);
            Assert.Equal(5, scenario.GetPeriod(1), 10);
            // Above the top set the line is extended: 2 + (4 − 2) × 0.5 = 3.
            Assert.Equal(3, scenario.GetWaveHeight(4), 10);
            Assert.Equal(1.5, condition.GetSignificantWaveHeight("columns", 1), 10);
            Assert.Equal(5, condition.GetPeakPeriod("columns", 1), 10);
            Assert.Equal(5, condition.GetWaveAngle("columns", 170, 1), 6);
            // An invalid dike normal gives an angle of 0 rather than an exception.
            Assert.Equal(0, condition.GetWaveAngle("columns", InvalidValues.CInvalid, 1));
            // A scenario name that was never added gives null.
            Assert.Null(condition.GetHydraulicScenario("blocks"));
        }

        [Fact]
        public void WaveHeightIsBoundedWithInfo()
        {
            var condition = Model.Condition(1);
            var log = new List<LogMessage>();
            // The appender must be set before the calls below so that both messages are caught.
            condition.LogAppender = log.Add;
            var scenario = condition.GetHydraulicScenario("columns");
            scenario.HydraulicSets[0].MinimumSignificantWaveHeight = 1.2;

            // Extending the line to 20 would give 1 + 20 × 0.5 = 11, which is capped at 10 m.
            Assert.Equal(10, scenario.GetWaveHeight(20));
            // At −0.5 the line gives 0.75, below the first set's minimum of 1.2, so 1.2 is used;
            // the period that follows is checked as 4·√1.2.
            Assert.Equal(1.2, scenario.GetWaveHeight(-0.5), 10);
            Assert.Equal(4 * System.Math.Sqrt(1.2), scenario.GetPeriod(-0.5), 10);
            // Exactly two messages, in call order, so GetPeriod at −0.5 adds none of its own.
            Assert.Equal(new[] { "De golfhoogte is begrensd op 10 m.", "De golfhoogte is verhoogd tot de minimale golfhoogte." }, log.Select(m => m.Description));
        }

        [Fact]
        public void SingleSetDirectionIsFoldedForTheWaveAngle()
        {
            var scenario = new HydraulicScenario2011();
            scenario.AddHydraulicSet(new HydraulicSet { WaterLevel = 0, SignificantWaveHeight = 1, PeakPeriod = 4, WaveDirection = 200 });
            var condition = new HydraulicCondition();
            condition.AddHydraulicScenario("blocks", scenario);

            // The only set, at water level 0, is used for water level 3; asking for the angle also
            // writes the folded direction back into the set, and the next assertion depends on
            // that.
            Assert.Equal(145, condition.GetWaveAngle("blocks", 0, 3));
            // 200 − 360 = −160.
            Assert.Equal(-160, scenario.HydraulicSets[0].WaveDirection);
            Assert.Equal(0, condition.GetWaveAngle("blocks", -170, 3));
        }

        [Fact]
        public void SetsMoveBetweenScenariosAndEmptinessIsReported()
        {
            var condition = Model.Condition(1);
            var scenario = condition.GetHydraulicScenario("columns");
            var other = new HydraulicScenario2011();
            var set = scenario.HydraulicSets[1];

            // Adding a set to another scenario takes it out of the one it was in.
            other.AddHydraulicSet(set);
            Assert.Equal(1, scenario.NumberHydraulicSets());
            Assert.Same(other, set.ParentScenario);
            // The moved set is no longer in this scenario, so removing it here throws.
            Assert.Throws<System.ApplicationException>(() => scenario.RemoveWaterLevelData(set));

            // With the period of the only remaining set made invalid, the scenario counts as
            // empty.
            scenario.HydraulicSets[0].PeakPeriod = InvalidValues.CInvalid;
            Assert.True(condition.IsHydraulicScenarioEmpty("columns"));
            Assert.True(condition.AreAllHydraulicScenarioEmpty("columns"));
            scenario.AddHydraulicSet(new HydraulicSet { WaterLevel = 3, SignificantWaveHeight = 1, PeakPeriod = 4 });
            Assert.False(condition.AreAllHydraulicScenarioEmpty("columns"));
        }
    }
}
