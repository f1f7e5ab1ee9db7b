using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Steentoets.Infrastructure;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    /// <summary>
    /// Abstract <see cref="AbstractRevetmentLayer"/> class.
    /// </summary>
    [Serializable]
    public abstract class AbstractRevetmentLayer : ILogAppender, ILogSubject
    {
        /// <summary>
        /// Both fields are [NonSerialized]. A copy made by ObjectCopier has no appender or subject
        /// until they are set again.
        /// </summary>
        [NonSerialized] private Action<LogMessage> logAppender;
        [NonSerialized] private object logSubject;
        private object layerData;

        protected AbstractRevetmentLayer(Type layerDataType)
        {
            LayerDataType = layerDataType;
        }

        /// <summary>
        /// Gets the layer type
        /// </summary>
        public virtual LayerTypes LayerType { get; set; }

        /// <summary>
        /// Gets the subsoil type of this layer
        /// </summary>
        public virtual SubSoilType SubSoilType { get; set; }

        /// <summary>
        /// get the type of the layer data object, or null if no layer data object is available
        /// </summary>
        public Type LayerDataType { get; private set; }

        /// <summary>
        /// Gets or sets the data object for this layer. Can be null
        /// Throws <see cref="ArgumentException"/> when the object's type is not
        /// empty and not assignable to <see cref="LayerDataType"/>.
        /// </summary>
        public object LayerData
        {
            get { return layerData; }
            set
            {
                // The check runs before the field is written, so a rejected value leaves the
                // previous data in place.
                CheckLayerDataType(value, l => l.LayerData);
                layerData = value;
            }
        }

        public Action<LogMessage> LogAppender
        {
            get { return logAppender; }
            // The setter goes through a virtual method so derived layers can pass the appender on.
            set { SetLogAppender(value); }
        }

        public object LogSubject
        {
            get { return logSubject; }
            set { SetLogSubject(value); }
        }

        /// <summary>
        /// The parent can be set from outside but only read inside the layer.
        /// </summary>
        public RevetmentProfile Parent { private get; set; }

        protected internal virtual IEnumerable<ValidationResult> Validation(double coverlayercode) 
        {
            // Validates against the rules declared for AbstractRevetmentLayer itself, whatever the
            // derived type.
            return Validator.Validate<AbstractRevetmentLayer>(this, null).ToList();
        }

        /// <summary>
        /// Sets the logappender.
        /// </summary>
        /// <param name="value"></param>
        protected internal virtual void SetLogAppender(Action<LogMessage> value)
        {
            logAppender = value;
        }

        protected internal virtual void SetLogSubject(object value)
        {
            logSubject = value;
        }

        private void CheckLayerDataType(object value, Expression<Func<AbstractRevetmentLayer, object>> expression)
        {
            // Null is always accepted. Subtypes of LayerDataType are accepted. When LayerDataType
            // is null, every non-null value is rejected.
            if (value == null || (LayerDataType != null && LayerDataType.IsAssignableFrom(value.GetType())))
            {
                return;
            }

            throw new ArgumentException(string.Format(
                "value must be null or of type {0} when setting {1}, but is of type {2}",
                LayerDataType?.Name,
                expression.Name,
                value.GetType().Name));
        }
    }
}
