/*
 * RespondentWeightView offers the weighting choice as a radio list. Index 0 is the "none" entry
 * and index n is the nth demographic label, and the selected index is stored as the weighting
 * variable. Initialize and RefreshWeights rebuild the items with the same steps, and every
 * selection change is written back before the base event is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Summary description for RespondentWeightView.
    /// </summary>
    public class RespondentWeightView : RadioListBox
    {
        private BRASATEC.Data.IDemographicVariableInfo DemographicData
        {
            get;
            set;
        }

        private BRASATEC.Data.IRespondentWeightInfo RespondentWeightInfo
        {
            get;
            set;
        }

        public string NoneText
        {
            get;
            set;
        }

        public RespondentWeightView()
            : base()
        {
            // Set after the base constructor. A change made later only applies at the next
            // rebuild.
            this.NoneText = "Do not weight respondents";
        }

        public void Initialize(BRASATEC.Data.IDemographicVariableInfo demographics, BRASATEC.Data.IRespondentWeightInfo respweights)
        {
            try
            {
                this.DemographicData = demographics;
                this.RespondentWeightInfo = respweights;

                Items.Clear();

                if (DemographicData.DemographicVariables.Count() > 0)
                {
                    Items.Add(NoneText);
                    Items.AddRange(this.DemographicData.DemographicVariables.Select(v => v.Label).ToArray());

                    int weightVar = this.RespondentWeightInfo.WeightingVariable;
                    // An out-of-range stored index falls back to 0, and because
                    // OnSelectedIndexChanged runs, 0 is then stored.
                    if (weightVar >= 0 && weightVar < Items.Count)
                        base.SelectedIndex = weightVar;
                    else
                        base.SelectedIndex = 0;
                }
            }
            catch
            {
                Items.Clear();
            }
            // The control is disabled when there are no variables or the rebuild failed.
            base.Enabled = Items.Count > 0;
        }

        public void RefreshWeights()
        {
            DemographicFileChanged(this, EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (RespondentWeightInfo != null)
            {
                // Written before base.OnSelectedIndexChanged, so event handlers already see the
                // updated weighting variable.
                RespondentWeightInfo.WeightingVariable = base.SelectedIndex;
            }
            base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// Uses the same steps as Initialize but keeps the stored objects, so Initialize must have
        /// been called for it to fill anything.
        /// </summary>
        private void DemographicFileChanged(object sender, EventArgs e)
        {
            try
            {
                Items.Clear();
                
                if (DemographicData.DemographicVariables.Count() > 0)
                {
                    Items.Add(NoneText);
                    Items.AddRange(this.DemographicData.DemographicVariables.Select(v => v.Label).ToArray());

                    int weightVar = this.RespondentWeightInfo.WeightingVariable;
                    if (weightVar >= 0 && weightVar < Items.Count)
                        base.SelectedIndex = weightVar;
                    else
                        base.SelectedIndex = 0;
                }
            }
            catch
            {
                Items.Clear();
            }
            base.Enabled = Items.Count > 0;
        }
    }
}
