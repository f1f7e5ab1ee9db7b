/*
 * Owns an ordered list of revetment cross sections and keeps each one's link back to its sub area
 * consistent. Adding detaches the item from its previous parent, and removing clears the link. The
 * sub area's log appender is handed to children that have none, and replacing it overwrites every
 * child's appender. Validation collects the sub area's own results, then every cross section's
 * results, and tags the untagged ones with this sub area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;

namespace Steentoets.Data 
{
    [Serializable]
    public class SubArea: ILogAppender
    {
        private System.Action<LogMessage> logAppender;
        private const string DefaultSubAreaName = "None";

        public SubArea()
        {
            Initialisation();
        }

        /// <summary>
        /// Replaces the list with an empty one and does not touch the ParentSubArea of cross
        /// sections already held.
        /// </summary>
        public void Initialisation()
        {
            revetmentCrossSections = new List<RevetmentCrossSectionInfo>();
        }

        string subAreaName = DefaultSubAreaName;

        public string SubAreaName
        {
            get
            {
                return subAreaName;
            }

            private set
            {
                subAreaName = value;
            }
        }

        /// <summary>
        /// A null name resets to the default and writes an info message through LogAppender. Any
        /// other string, including an empty one, is stored as given.
        /// </summary>
        public void SetSubAreaName(string value)
        {
            if (value == null)
            {
                 subAreaName = DefaultSubAreaName;
                 LogAppender.LogInfo(this, string.Format(ResourceManager.GetResourceString("DefaultSubAreaNameValueIsSetID"), subAreaName));
            }
            else
            {
                subAreaName = value;
            }
            
        }

        private List<RevetmentCrossSectionInfo> revetmentCrossSections;

       public IEnumerable<RevetmentCrossSectionInfo> RevetmentCrossSections
       {
           get
           {
               return revetmentCrossSections;
           }
           // Appends rather than replaces. The ToList snapshot matters when value is another sub
           // area's list, because each add removes the item from that list while the loop runs.
           set
           {
               foreach (var info in value.ToList())
               {
                   AddRevetmentCrossSectionInfo(info);
               }
           }
       }


        public Action<LogMessage> LogAppender
        {
            get
            {
                return logAppender;
            }
            set
            {
                SetLogAppender(value);
            }

        }

        /// <summary>
        /// Out-of-range indexes, including negative ones, give null instead of throwing.
        /// </summary>
        public RevetmentCrossSectionInfo GetRevetmentCrossSection(int index)
        {
            if (index < 0 || index >= revetmentCrossSections.Count)
                return null;
            else
                return revetmentCrossSections[index];
        }

        /// <summary>
        /// Detaching first keeps an item in one sub area at a time. Re-adding an item already here
        /// moves it to the end rather than duplicating it.
        /// </summary>
        public void AddRevetmentCrossSectionInfo(RevetmentCrossSectionInfo crossSectionInfoInput)
        {
            if (crossSectionInfoInput.ParentSubArea != null)
            {
                crossSectionInfoInput.ParentSubArea.RemoveRevetmentCrossSectionInfo(crossSectionInfoInput);
            }
            crossSectionInfoInput.ParentSubArea = this;
            // An appender already set on the item is kept.
            if (crossSectionInfoInput.LogAppender == null)
            {
                crossSectionInfoInput.LogAppender = LogAppender;
            }

            revetmentCrossSections.Add(crossSectionInfoInput);
        }

        /// <summary>
        /// Takes the same steps as AddRevetmentCrossSectionInfo for each item, but appends all
        /// items in one AddRange after the loop, in input order.
        /// </summary>
        public void AddRevetmentCrossSectionInfos(IEnumerable<RevetmentCrossSectionInfo> crossSectionInfos)
        {

            var list = crossSectionInfos.ToList();
            foreach (var crossSectionInfo in list)
            {
                if (crossSectionInfo.ParentSubArea != null)
                {
                    crossSectionInfo.ParentSubArea.RemoveRevetmentCrossSectionInfo(crossSectionInfo);
                }
                crossSectionInfo.ParentSubArea = this;
                if (crossSectionInfo.LogAppender == null)
                {
                    crossSectionInfo.LogAppender = LogAppender;
                }
            }

            revetmentCrossSections.AddRange(list);
        }

        public void RemoveRevetmentCrossSectionInfo(RevetmentCrossSectionInfo crossSectionInfo)
        {
            DoRemoveCrossSection(crossSectionInfo);
        }

        /// <summary>
        /// Results from the cross sections come after the sub area's own results, and a result a
        /// cross section has already tagged keeps that tag.
        /// </summary>
        public IEnumerable<ValidationResult> Validation(AnalysisType analysisType, bool skipWaveValidation = false)
        {
            var results = Validator.Validate(this).ToList();
            foreach (var crossSection in revetmentCrossSections)
            {
                var crossResults = crossSection.Validation(analysisType, skipWaveValidation);
                results.AddRange(crossResults);
            }

            foreach (var resultItem in results)
            {
                if (resultItem.Tag == null)
                {
                    resultItem.Tag = this;
                }
            }
            return results;
        }
        
        internal Area ParentArea { get; set; }

        /// <summary>
        /// Only cross sections present now receive the parameter; ones added later are not updated.
        /// </summary>
        internal void SetIteratorParameter(TypeIterationParameters iteratorparameter)
        {
            foreach (var crossSection in revetmentCrossSections)
            {
                crossSection.IteratorParameter = iteratorparameter;
            }
        }
      
        #region HelperMethods

        /// <summary>
        /// Throws unless this sub area is the item's parent, which also makes removing an item that
        /// was never added an error.
        /// </summary>
        private void DoRemoveCrossSection(RevetmentCrossSectionInfo info)
        {
            if (info.ParentSubArea != this)
            {
                throw new ArgumentException("Cannot remove cross section info from dike selection because this dike selection is not set as the parent of the cross section");
            }
            info.ParentSubArea = null;
            revetmentCrossSections.Remove(info);
        }

        /// <summary>
        /// Overwrites every child's appender, including ones set before the child was added.
        /// </summary>
        private void SetLogAppender(Action<LogMessage> value)
        {
            logAppender = value;

            foreach (var item in revetmentCrossSections)
            {
                item.LogAppender = value;
            }

        }
        #endregion
    }
}
