/*
 * Turns a respondent's variable array into that respondent's weight, using WeightingVariable as a
 * 1-based position in the array. Changes made through WeightingVariable mark the object dirty and
 * notify DirtyChanged subscribers, and ClearDirty resets the flag and notifies them again.
 * XmlSerializer reads and writes the backing property directly, so loading from XML does not mark
 * the object dirty.
 */
using BRASATEC.Desktop.Application.Abstractions;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.RespondentWeightInfo
{
    public class RespondentWeightInfo : IRespondentWeightInfo, ISupportDirtyEvents
    {
        /// <summary>
        /// Serialized under the element name WeightingVariable. Setting this property directly
        /// skips dirty tracking.
        /// </summary>
        [XmlElement(nameof(WeightingVariable))]
        public int XmlWeightingVariable { get; set; }

        public RespondentWeightInfo()
        {
        }

        [XmlIgnore]
        public int WeightingVariable
        {
            get => XmlWeightingVariable;
            set
            {
                // Assigning the current value leaves both the dirty flag and the event untouched.
                if (XmlWeightingVariable != value)
                {
                    XmlWeightingVariable = value;
                    SetDirty();
                }
            }
        }

        public double GetRespondentWeight(double[] adVariables)
        {
            if (this.WeightingVariable == 0)
            {
                return 1;
            }

            // The position is 1-based, so with 5 variables the valid values are 1 to 5.
            if (this.WeightingVariable < 0 ||
                this.WeightingVariable > adVariables.Length)
            {
                throw new ArgumentException("The respondent weighting is not valid or references a variable that does not exist.");
            }
            // For example, a WeightingVariable of 3 reads adVariables[2].
            double nWeight = adVariables[this.WeightingVariable - 1];

            // A NaN value in the weighting variable gives the respondent a weight of 0.
            if (Double.IsNaN(nWeight) == true)
            {
                return 0;
            }
            else
            {
                return nWeight;
            }
        }

        #region ISupportDirtyEvents
        /// <summary>
        /// Subscribe to <see cref="DirtyChanged"/> to know if any property of <see cref="RespondentWeightInfo"/> has changed.
        /// </summary>
        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                // A handler that is already subscribed is not added again, so it runs only once
                // per notification.
                if (EventDirtyChanged is null ||
                    !EventDirtyChanged.GetInvocationList().Contains(value))
                {
                    EventDirtyChanged += value;
                }
            }
            remove => EventDirtyChanged -= value;
        }
        private event DirtyEventHandler? EventDirtyChanged;

        [XmlIgnore]
        public bool IsDirty { get; private set; } = false;

        public void SetDirty()
        {
            // The flag always ends up true, and the event fires on every call, even when the
            // object is already dirty.
            IsDirty |= true;
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            IsDirty = false;
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
        #endregion
    }
}
