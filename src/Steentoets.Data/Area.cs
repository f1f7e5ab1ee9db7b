/*
 * Groups one area-wide settings object with a list of sub-areas. Each sub-area's ParentArea is
 * kept pointing at the area whose list holds it. The area forwards its log appender and iteration
 * parameter to the sub-areas it currently holds. Validation collects results in a fixed order: the
 * area's own attribute checks, then the settings object, then each sub-area. Each sub-area is
 * checked against the area's analysis type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Steentoets.Infrastructure;
using Steentoets.Specification;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
	/// <summary>
	/// The Area class holds all the data that describes the area that is to be modelled
	/// </summary>
	[XmlRoot("Area", Namespace = "", IsNullable = false), Serializable]
	public class Area : ILogAppender
	{
		/// <summary>
		/// Not serialized. Set through LogAppender, which pushes the value only to the sub-areas
		/// present at that moment.
		/// </summary>
		[NonSerialized] private Action<LogMessage> logAppender;
		private List<SubArea> subAreas;

		public Area()
		{
			Initialisation();
		}

		/// <summary>
		/// Replaces AreaInfo with a freshly defaulted instance and starts an empty sub-area list.
		/// The constructor relies on this, so both members are non-null from the start.
		/// </summary>
		public void Initialisation()
		{
			AreaInfo = new AreaInfo();
			subAreas = new List<SubArea>();
		}

		public AreaInfo AreaInfo { get; set; }

		public IEnumerable<SubArea> SubAreas
		{
			get
			{
				return subAreas;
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
		/// The provider is stored on ResourceManager rather than on this instance, so it serves
		/// every later resource lookup, including the messages logged by AreaInfo.
		/// </summary>
		public void SetResourceProvider(Func<string, CultureInfo, string> provider)
		{
			ResourceManager.ResourceProvider = provider;
		}

		public void SetIteratorParameter(TypeIterationParameters iteratorparameter)
		{
			foreach (var subArea in SubAreas)
			{
				subArea.SetIteratorParameter(iteratorparameter);
			}
		}

		public void SetUseParameterIteration(bool useiteration)
		{
			AreaInfo.UseParameterIteration = useiteration;
		}

		/// <summary>
		/// Returns null instead of throwing when the index is out of range. Each call copies the
		/// list with ToList, so indexed access costs a full pass.
		/// </summary>
		public SubArea GetSubArea(int index)
		{
			if (index < 0 || index >= SubAreas.Count())
			{
				return null;
			}
			return SubAreas.ToList()[index];
		}

		/// <summary>
		/// Detaching from the previous parent first keeps a sub-area in at most one area's list.
		/// Re-adding a sub-area that already belongs here removes it and appends it again, so it
		/// moves to the end rather than appearing twice.
		/// </summary>
		public void Add(SubArea subArea)
		{
			if (subArea.ParentArea != null)
			{
				subArea.ParentArea.Remove(subArea);
			}

			subArea.ParentArea = this;
			subAreas.Add(subArea);
		}

		public void Add(IEnumerable<SubArea> collection)
		{
			// Materialized once so that the removals below cannot disturb enumeration when the
			// argument is some area's own SubAreas.
			var list = collection.ToList();

			foreach (var subArea in list)
			{
				if (subArea.ParentArea != null)
				{
					subArea.ParentArea.Remove(subArea);
				}

				subArea.ParentArea = this;
			}

			subAreas.AddRange(list);
		}

		public void Remove(SubArea subArea)
		{
			DoRemoveSubArea(subArea);
		}

		public void Remove(IEnumerable<SubArea> collection)
		{
			// The copy lets callers pass this area's own SubAreas without modifying the list while
			// it is being enumerated.
			foreach (var subArea in collection.ToList())
			{
				DoRemoveSubArea(subArea);
			}
		}

		public IEnumerable<ValidationResult> Validation(bool skipWaveValidation = false)
		{
			var resultList = Validator.Validate(this).ToList();

			resultList.AddRange(AreaInfo.Validation(skipWaveValidation));

			foreach (var subArea in SubAreas)
			{
				// Sub-areas are validated against the area-wide analysis type held by AreaInfo.
				var newResultList = subArea.Validation(AreaInfo.AnalysisType, skipWaveValidation);
				resultList.AddRange(newResultList);
			}

			return resultList;
		}

		/// <summary>
		/// ParentArea is cleared even when the sub-area is not in this list.
		/// </summary>
		private void DoRemoveSubArea(SubArea subArea)
		{
			subArea.ParentArea = null;
			subAreas.Remove(subArea);
		}

		private void SetLogAppender(Action<LogMessage> value)
		{
			logAppender = value;
			foreach (var subArea in subAreas)
			{
				subArea.LogAppender = value;
			}
		}
	}
}
