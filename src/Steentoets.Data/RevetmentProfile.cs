namespace Steentoets.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infrastructure;
    using Specification;
    using Specification.Validation;

    /// <summary>
    /// Class encapsulating the revetment layer profile.
    /// </summary>
    [Serializable]
    public class RevetmentProfile : ILogAppender, ILogSubject
    {
        /// <summary>
        /// The anonymous action for logging.
        /// </summary>
        [NonSerialized]
        private Action<LogMessage> logAppender;

        /// <summary>
        /// The various revetment layers.
        /// </summary>
        private List<AbstractRevetmentLayer> revetmentLayers;

        /// <summary>
        /// Initialises the profile.
        /// </summary>
        public void Initialisation()
        {
            // Replaces the list, so calling this on a populated profile discards all layers. Both
            // constructors call it, so the list is never null.
            revetmentLayers = new List<AbstractRevetmentLayer>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RevetmentProfile"/> class.
        /// </summary>
        /// <param name="segment">The segment.</param>
        public RevetmentProfile(RevetmentSegment segment)
        {
            Segment = segment;
            Initialisation();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RevetmentProfile"/> class.
        /// </summary>
        /// <remarks>This default constructor is needed for Xml (de)serialisation.</remarks>
        public RevetmentProfile()
        {
            Initialisation();
        }

        /// <summary>
        /// Vs the_ new revetment profile.
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <remarks>This member is used to (still) facilitate VBA functionality. No support for XML serialization handling.</remarks>
        /// <returns>Returns revetment profile.</returns>
        public RevetmentProfile VBA_NewRevetmentProfile(RevetmentSegment segment)
        {
            // Returns a new profile bound to the given segment and leaves this instance unchanged.
            return new RevetmentProfile(segment);
        }

        /// <summary>
        /// Gets or sets the log appender.
        /// </summary>
        /// <value>
        /// The log appender.
        /// </value>
        public Action<LogMessage> LogAppender
        {
            private get
            {
                return logAppender;
            }

            set
            {
                // Setting the appender also pushes it to every layer already added; layers added
                // later receive it in AddLayer.
                SetLogAppender(value);
            }
        }

        /// <summary>
        /// The log subject for callback purposes.
        /// </summary>
        [NonSerialized]
        private object logSubject;

        /// <summary>
        /// Gets or sets the log subject for callback related to the Log-View.
        /// </summary>
        /// <value>
        /// The log subject.
        /// </value>
        public object LogSubject
        {
            get
            {
                // Unlike the geotextile data, this returns null when no subject has been set.
                return logSubject;
            }

            set
            {
                SetLogSubject(value);
            }
        }

        /// <summary>
        /// Gets the segment.
        /// </summary>
        /// <value>The segment.</value>
        protected RevetmentSegment Segment { get; private set; }

        /// <summary>
        /// Adds the layer.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <exception cref="ArgumentNullException">layer</exception>
        public void AddLayer(AbstractRevetmentLayer layer)
        {
            if (layer == null)
            {
                throw new ArgumentNullException("layer");
            }

            // Only the appender is passed on here; a layer added after LogSubject was set does not
            // receive that subject until LogSubject is set again.
            layer.Parent = this;
            layer.LogAppender = LogAppender;
            revetmentLayers.Add(layer);
        }

        /// <summary>
        /// Gets the sub soil types.
        /// </summary>
        /// <returns>Returns the sub soil types.</returns>
        public IEnumerable<SubSoilType> GetSubSoilTypes()
        {
            // An empty profile gives null rather than an empty sequence; a profile holding only a
            // cover layer gives an empty list.
            if (!revetmentLayers.Any())
            {
                return null;
            }

            return
                revetmentLayers.Where(l => l.LayerType != LayerTypes.CoverLayer).Select(
                    layer => layer.SubSoilType).ToList();
        }

        /// <summary>
        /// Gets the layer of the specified layer type.
        /// </summary>
        /// <typeparam name="T">Type derived from <see cref="AbstractRevetmentLayer"/>.</typeparam>
        /// <param name="layertype">The layer type to search for.</param>
        /// <returns>Returns the layer of the specified type; otherwise null.</returns>
        /// <remarks>Will throw an exception (<see cref="InvalidOperationException"/>) when multiple entries are found.</remarks>
        public T GetLayer<T>(LayerTypes layertype) where T : AbstractRevetmentLayer
        {
            // Layer type is filtered before the class test, so a layer of the requested type but
            // another class is skipped; two matches of class T make SingleOrDefault throw
            // InvalidOperationException.
            return revetmentLayers.Where(layer => layer.LayerType == layertype).OfType<T>().SingleOrDefault();
        }

        /// <summary>
        /// Gets the cover layer.
        /// </summary>
        /// <returns>Returns revetment cover layer.</returns>
        public RevetmentCoverLayer GetCoverLayer()
        {
            return GetLayer<RevetmentCoverLayer>(LayerTypes.CoverLayer);
        }

        /// <summary>
        /// Gets the clay layer.
        /// </summary>
        /// <returns>Returns revetment soil layer.</returns>
        public RevetmentSoilLayer GetClayLayer()
        {
            return GetLayer<RevetmentSoilLayer>(LayerTypes.ClayLayer);
        }

        /// <summary>
        /// Gets the sand layer.
        /// </summary>
        /// <returns>Returns revetment soil layer.</returns>
        public RevetmentSoilLayer GetSandLayer()
        {
            return GetLayer<RevetmentSoilLayer>(LayerTypes.SandLayer);
        }

        /// <summary>
        /// Gets the upper filter layer.
        /// </summary>
        /// <returns>Returns first revetment soil layer.</returns>
        public RevetmentSoilLayer GetUpperFilterLayer()
        {
            return GetLayer<RevetmentSoilLayer>(LayerTypes.UpperFilterLayer);
        }

        /// <summary>
        /// Gets the second filter layer.
        /// </summary>
        /// <returns>Returns segment filter layer.</returns>
        public RevetmentSoilLayer GetSecondFilterLayer()
        {
            return GetLayer<RevetmentSoilLayer>(LayerTypes.SecondFilterLayer);
        }

        /// <summary>
        /// Gets the specified layer based on index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Returns revetment abstract layer.</returns>
        public AbstractRevetmentLayer GetLayer(int index)
        {
            // Out-of-range indexes return null instead of throwing.
            if (index < 0 || index >= revetmentLayers.Count())
            {
                return null;
            }

            return revetmentLayers[index];
        }

        /// <summary>
        /// Gets all filter layers.
        /// </summary>
        /// <returns>Returns all filter layers.</returns>
        public IEnumerable<RevetmentSoilLayer> GetAllFilterLayersFilterLayers()
        {
            return RevetmentLayers.OfType<RevetmentSoilLayer>().Where(
                s => s.LayerType == LayerTypes.UpperFilterLayer || s.LayerType == LayerTypes.SecondFilterLayer);
        }

        /// <summary>
        /// Gets all geotextile layers.
        /// </summary>
        /// <returns>Returns all geotextile layers.</returns>
        public IEnumerable<RevetmentGeoTextileLayer> GetAllGeoLayersLayers()
        {
            return RevetmentLayers.OfType<RevetmentGeoTextileLayer>().Where(
                s => s.LayerType == LayerTypes.FirstGeotextielLayer || s.LayerType == LayerTypes.SecondGeotextielLayer);
        }

        /// <summary>
        /// Sets and validates the filter layers if all defaults are in use.
        /// </summary>
        /// <returns>Returns validation results.</returns>
        public IEnumerable<ValidationResult> SetAndValidateFilterLayers()
        {
            var results = new List<ValidationResult>();

            var upperFilterLayer = GetUpperFilterLayer();
            var secondFilterLayer = GetSecondFilterLayer();

            if (upperFilterLayer != null)
            {
                var thicknessUpperFilterLayer = upperFilterLayer.ThicknessFilterLayer;
                var subSoilTypeUpperFilterLayer = upperFilterLayer.SubSoilType;
                // A missing second filter layer counts as zero thickness.
                var thicknessSecondFilterLayer = 0.0;
                if (secondFilterLayer != null)
                {
                    thicknessSecondFilterLayer = secondFilterLayer.ThicknessFilterLayer;
                }

                if (new AnyOfSpecification<SubSoilType>(
                    SubSoilType.BrokenGravel, SubSoilType.MineStone, SubSoilType.Gravel, SubSoilType.BrickRubble, SubSoilType.Slag).IsSatisfiedBy(
                        subSoilTypeUpperFilterLayer))
                {
                    // The combined filter thickness must reach 0.03. The threshold sits just below
                    // 0.03 so a sum that equals 0.03 up to rounding is not adjusted.
                    if (System.Math.Abs(thicknessUpperFilterLayer + thicknessSecondFilterLayer) < 0.0299999999)
                    {
                        // When both thicknesses are zero the filter is left as it is; only a
                        // filter that is present but too thin is raised.
                        if (!(System.Math.Abs(thicknessUpperFilterLayer - 0.0) < 1e-10 &&
                            System.Math.Abs(thicknessSecondFilterLayer - 0.0) < 1e-10))
                        {
                            // Only the upper layer grows, so the total becomes 0.03. Example:
                            // upper 0.01 and second 0.015 give 0.025, so upper is set to 0.015.
                            thicknessUpperFilterLayer = 0.03 - thicknessSecondFilterLayer;
                            LogAppender.LogWarning(
                                this, string.Format(ResourceManager.GetResourceString("WarningFilterThicknessTooThinID"), thicknessUpperFilterLayer));
                            upperFilterLayer.ThicknessFilterLayer = thicknessUpperFilterLayer;
                        }
                    }
                }
            }

            // The adjustment is reported through the log appender; this list is returned empty.
            return results;
        }

        /// <summary>
        /// Validations the specified revetment data.
        /// </summary>
        /// <param name="coverlayercode">The cover layer code.</param>
        /// <returns>Returns validated revetment.</returns>
        public IEnumerable<ValidationResult> Validation(double coverlayercode)
        {
            var validationResults = Validator.Validate(this).ToList();

            // GeoMessage collects message IDs across all layers, so it is cleared first to keep
            // IDs from an earlier run out of this warning.
            GeoMessage.ClearGeoMessages();

            foreach (var layer in RevetmentLayers)
            {
                var results = layer.Validation(coverlayercode);
                validationResults.AddRange(results);
            }

            // This runs after the layer loop, so an upper filter thickness raised here is not
            // validated again in this pass.
            validationResults.AddRange(SetAndValidateFilterLayers());

            var message = GeoMessage.GenerateWarning();
            // With no segment the warning is dropped. This method only sets the flag and never
            // resets it to false.
            if (Segment != null && !message.Equals(string.Empty, StringComparison.Ordinal))
            {
                Segment.AreDefaultsSetGeoLayer = true;
                Segment.DefaultsMessageGeoLayer = string.Format(message);
            }

            return validationResults;
        }

        /// <summary>
        /// Gets the sub soil type names.
        /// </summary>
        /// <returns>Returns the sub soil type names.</returns>
        public string GetSubSoilTypeNames()
        {
            var subSoilTypeNames = string.Empty;
            foreach (var layer in RevetmentLayers)
            {
                if (layer.LayerType != LayerTypes.CoverLayer)
                {
                    // Each name is preceded by a space, so a non-empty result starts with a space;
                    // with only a cover layer the result is an empty string.
                    subSoilTypeNames = subSoilTypeNames + " " + DataTypesConverters.ConvertSubSoilTypeToString(layer.SubSoilType);
                }
            }

            return subSoilTypeNames;
        }

        /// <summary>
        /// Gets the revetment layers.
        /// </summary>
        /// <value>The revetment layers.</value>
        private IEnumerable<AbstractRevetmentLayer> RevetmentLayers
        {
            get
            {
                return revetmentLayers;
            }
        }

        /// <summary>
        /// Sets the log appender for this class and its children.
        /// </summary>
        /// <param name="value">The new log appender.</param>
        private void SetLogAppender(Action<LogMessage> value)
        {
            logAppender = value;
            foreach (var layer in revetmentLayers)
            {
                layer.LogAppender = value;
            }
        }

        /// <summary>
        /// Sets the log subject for this class and its children for callback related to the Log-View.
        /// </summary>
        /// <param name="value">The new log subject.</param>
        private void SetLogSubject(object value)
        {
            logSubject = value;
            foreach (var layer in revetmentLayers)
            {
                layer.LogSubject = value;
            }
        }
    }
}
