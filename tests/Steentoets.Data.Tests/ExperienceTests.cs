/*
 * Validates a one-segment profile for the "Toetsing" or "Ontwerp" analysis type and checks how
 * that sets the segment's experience scores. ValidatedSegment builds the area, sets the analysis
 * type and the maintenance obligation, and only then runs the validation. The tests read the
 * experience after that.
 */
using System.Linq;
using Steentoets.Data;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class ExperienceTests
    {
        /// <summary>
        /// The maintenance obligation defaults to Good, the case in which the assessment fills in
        /// the other scores.
        /// </summary>
        private static RevetmentSegment ValidatedSegment(string analysisType, ExperienceRemainingTypes maintenanceObligation = ExperienceRemainingTypes.Good)
        {
            var segment = Model.Segment(0, 0, 6, 2);
            var crossSection = Model.CrossSection(segment);
            crossSection.HydraulicCondition = Model.Condition(3);
            var area = Model.Area(crossSection);
            area.AreaInfo.SafetyFactors = new SafetyFactors();
            area.AreaInfo.VBA_SetAnalysisType(analysisType);
            segment.Experience.SetMaintenanceObligation(maintenanceObligation);
            // ToList forces the validation to run, which sets the experience.
            area.Validation().ToList();
            return segment;
        }

        [Fact]
        public void AssessmentAppliesTheMaintenanceObligationRules()
        {
            var experience = ValidatedSegment("Toetsing").Experience;

            Assert.Equal(ExperienceRemainingTypes.Good, experience.MaintenanceObligation);
            Assert.Equal(ExperienceSpacerTypes.Good, experience.Spacers);
            Assert.Equal(ExperienceRemainingTypes.Good, experience.Flow);
            // Even with a good maintenance obligation the filter stays Unknown, while spacers,
            // flow and transition become Good.
            Assert.Equal(ExperienceRemainingTypes.Unknown, experience.Filter);
            Assert.Equal(ExperienceTransitionStructureTypes.Good, experience.TransitionStructure);
        }

        [Fact]
        public void WithoutMaintenanceObligationTheExperienceIsKept()
        {
            var experience = ValidatedSegment("Toetsing", ExperienceRemainingTypes.Insufficient).Experience;

            Assert.Equal(ExperienceRemainingTypes.Insufficient, experience.MaintenanceObligation);
            // With an insufficient obligation the other scores stay Unknown.
            Assert.Equal(ExperienceSpacerTypes.Unknown, experience.Spacers);
            Assert.Equal(ExperienceRemainingTypes.Unknown, experience.Flow);
        }

        [Fact]
        public void DesignLeavesTheExperienceUnknown()
        {
            // In design the experience stays Unknown, even with the default Good obligation.
            var experience = ValidatedSegment("Ontwerp").Experience;

            Assert.Equal(ExperienceSpacerTypes.Unknown, experience.Spacers);
            Assert.Equal(ExperienceRemainingTypes.Unknown, experience.Flow);
        }
    }
}
